/*
 * Vertex, UV and colour buffers, the vertex count and the generator, passed together to
 * MeshGeneratorDelegate handlers.
 */
using UnityEngine;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}
	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
}
