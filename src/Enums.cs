// ゲーム全体で使う列挙型

// ゲームの状態
public enum GAMESTATUS
{
	/// <summary>
	/// START is the only member, so its value is 0 and any GAMESTATUS field left unset reads as
	/// START.
	/// </summary>
	START,
}

// ゲームモード
public enum GAMEMODE
{
	NORMAL,
	ENDLESS,
}

// 向き
public enum DIR
{
	UP,
	DOWN,
	LEFT,
	RIGHT,
	/// <summary>
	/// NONE comes after the four directions, so it has the value 4.
	/// </summary>
	NONE,
}

// ステージギミックの種類
public enum GIMICKTYPE
{
	SLIP,
	SAND,
	IVY,
	MOVEPANEL,
	POLE,
	PLANT,
	LAVA,
	OVE,
}

// 冒険者と爆弾の種類
public enum ACTORTYPE
{
	KNIGHT,
	WITCH,
	ARCHER,
	CLOWN,
	PALADIN,
	NINJA,
	BOMBER,
	SAGE,
	BOMB,
}

// 生存状態
public enum NORMALSTATUS
{
	NORMAL,
	DEAD,
}

// 移動状態 (登場中, 行動中, 退場中)
public enum MOVESTATUS
{
	ENTERWORK,
	WORK,
	EXITWORK,
}

// 攻撃状態
public enum ATTACKSTATUS
{
	NONE,
	CHARGE,
	ATTACK,
}

// SoundPlayerのseClipの番号
public enum SEID
{
	/// <summary>
	/// -1 is below every array index, so it names no clip in seClip.
	/// </summary>
	se_NONE = -1,
	se_SYSTEM_DECIDE = 9,
	se_GAME_CLEAR = 10,
}

// SoundPlayerのbgmClipの番号
public enum BGMID
{
	bgm_none = -1,
	bgm_GAME_CLEAR = 0,
}
