/// <summary>
/// 効果音の番号（SoundManager.PlaySEに渡す番号）
/// </summary>
public class SoundNumberManager {

	public enum SE
	{
		RECV_NG	= 5,	// 受付不可（召喚できない時と同じ音）
		RECV_OK	= 6,	// 受付OK（召喚した時と同じ音）
	};
}
