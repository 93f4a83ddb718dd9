// ステージ管理
public class Stages : ST_XMLSingleton<Stages>
{
	public Stage[] List;

	// The first stage.
	public Stage GetCurrent()
	{
		return List[ 0 ];
	}

	protected override void Initialize()
	{
	}
}
