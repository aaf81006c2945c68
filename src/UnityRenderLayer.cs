using UnityEngine;

namespace Ralvelia
{
	// One mesh of quads (4 vertices each) that RGame fills between StartDrawing and EndDrawing.
	public class UnityRenderLayer : MonoBehaviour
	{
		public int MXnumQuads = 16383;
		public Vector3[] MXvertices;
		public Vector2[] MXUVs;
		public Color[] MXcolors;
		public Mesh mesh;
		public int quads_used;

		public void Start()
		{
			MXvertices = new Vector3[MXnumQuads * 4];
			MXUVs = new Vector2[MXnumQuads * 4];
			MXcolors = new Color[MXnumQuads * 4];
			mesh = new Mesh();
		}

		//hand the used quads to the mesh and collapse the ones left over from the last frame
		public void EndDrawing(int used)
		{
			for (int i = used * 4; i < quads_used * 4; i++)
				MXvertices[i] = new Vector3(0f, 0f, 0f);
			quads_used = used;
			mesh.vertices = MXvertices;
			mesh.uv = MXUVs;
			mesh.colors = MXcolors;
		}
	}
}
