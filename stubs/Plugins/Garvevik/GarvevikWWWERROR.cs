// Replacement for the Garvevik plug-in's request error: the server's error message and result code, or
// empty ones with url_flg set when no answer came.
namespace Garvevik
{
    public class GarvevikWWWERROR
    {
        public string message = string.Empty;
        public string result_code = string.Empty;
        public bool url_flg;
    }
}
