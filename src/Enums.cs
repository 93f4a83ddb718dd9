// プロダクト種類
public enum ProductType
{
	COIN,
	STAR,
}

// リンググラフのエリア
public enum RingGaugeArea
{
	PERFECT,
	GOOD,
	BAD,
	MISS,
}

// リクエスト種類
public enum RequestKind
{
	UNKNOWN,
	INVITE,
}

// ゲーム状態
public enum GameState
{
	START,
	PLAY,
	PAUSE,
}

// チュートリアル段階
public enum TutorialPhase
{
	FINISH,
}

// シーン
public enum Scene
{
	/// <summary>
	/// Program matches its first argument to these names ignoring case, so "title" picks TITLE.
	/// </summary>
	TITLE,
	HOME,
	CREDIT,
	CLIMB_DOWN,
}

// BGM
public enum BGM
{
	TITLE,
	BRIEFING,
}

// SE
public enum SE
{
	HIT_RUBBLE,
}

// レイヤー
public enum Layer
{
	/// <summary>
	/// ST_Unity.GetLayerMask shifts 1 left by this value, so WALL gives mask 256 and ROPE gives
	/// 512.
	/// </summary>
	WALL = 8,
	ROPE = 9,
}
