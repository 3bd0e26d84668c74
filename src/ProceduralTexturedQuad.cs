/*
 * Builds a one-unit square mesh whose corners take the four texture coordinates, drawn with the
 * texture; changes to the fields show only when GenerateMesh runs again.
 */
using UnityEngine;

/// <summary>
/// A unit quad mesh with one texture coordinate a corner, drawn with the texture.
/// </summary>
class ProceduralTexturedQuad : MonoBehaviour
{
	public Vector2 topLeftUv;
	public Vector2 topRightUv;
	public Vector2 bottomRightUv;
	public Vector2 bottomLeftUv;
	public Texture texture;

	public void GenerateMesh()
	{
		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		if(filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}

		Mesh mesh = new Mesh();
		// Corners run bottom left, top left, top right, bottom right, matching the uv order by
		// index.
		mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) };
		mesh.uv = new Vector2[] { bottomLeftUv, topLeftUv, topRightUv, bottomRightUv };
		// Two triangles sharing the 0-2 diagonal cover the square.
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		filter.mesh = mesh;

		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		meshRenderer.material.mainTexture = texture;
	}
}
