// Stand-in for the RPG Map Editor (CreativeSpore): a grid of tile collision types that a host or a test sets, answering the map scripts' queries; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	public class AutoTileMap : MonoBehaviour
	{
		public enum eTileCollisionType { NONE, BLOCK, OVERLAY }

		static AutoTileMap s_Instance;
		public static AutoTileMap Instance { get { return s_Instance != null ? s_Instance : (s_Instance = FindObjectOfType<AutoTileMap>()); } }

		// not the plug-in's API: the tiles' world size and their collision types. Tile (0, 0) has its top-left
		// corner at the map's position; x runs right and y down. A tile not set has no collision.
		public float TileWorldSize = 0.32f;
		readonly Dictionary<(int, int), eTileCollisionType> m_Collisions = new Dictionary<(int, int), eTileCollisionType>();
		public void SetTileCollision(int x, int y, eTileCollisionType type) { m_Collisions[(x, y)] = type; }

		public eTileCollisionType GetAutotileCollisionAtPosition(Vector3 position)
		{
			Vector3 p = position - transform.position;
			var tile = (Mathf.FloorToInt(p.x / TileWorldSize), Mathf.FloorToInt(-p.y / TileWorldSize));
			return m_Collisions.TryGetValue(tile, out var type) ? type : eTileCollisionType.NONE;
		}
	}

	public static class RpgMapHelper
	{
		public static void DebugDrawRect(Vector3 position, Rect rect, Color color) { }
	}
}
