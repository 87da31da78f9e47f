/// <summary>
/// タップ領域(isTapped)からタップを受け取るクラスが実装する。
/// </summary>
public interface TapAreaInterface
{
	void TappedArea();
}
