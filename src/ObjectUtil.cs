using UnityEngine;

/// <summary>
/// マップ（"BaseUI"）の大きさと位置をワールド座標で返す
/// </summary>
public class ObjectUtil : MonoBehaviour {

	/// <summary>
	/// 中心の位置
	/// </summary>
	public Vector3 getCenterPosition( ) {
		return renderer.bounds.center;
	}

	/// <summary>
	/// 幅
	/// </summary>
	public float getObjectWidth( ) {
		return renderer.bounds.size.x;
	}

	/// <summary>
	/// 幅の半分
	/// </summary>
	public float getObjectWidthHerf( ) {
		return renderer.bounds.extents.x;
	}

	/// <summary>
	/// 高さの半分
	/// </summary>
	public float getObjectHightHerf( ) {
		return renderer.bounds.extents.y;
	}

	/// <summary>
	/// 左下の位置
	/// </summary>
	public Vector3 getLeftBottomPosition( ) {
		return renderer.bounds.min;
	}

	/// <summary>
	/// 右上の位置
	/// </summary>
	public Vector3 getRightTopPosition( ) {
		return renderer.bounds.max;
	}
}
