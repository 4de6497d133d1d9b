// Stand-in for the Mesh Baker plug-in: texture bake results and a combined world-space mesh (plain replacement, not Mesh Baker's code).
using System;
using System.Collections.Generic;
using UnityEngine;

public class MB2_TextureBakeResults : ScriptableObject {
	public Material[] materials;
}

public class MB3_TextureBaker : MonoBehaviour {
	public MB2_TextureBakeResults textureBakeResults;
	public Material resultMaterial;
	public List<GameObject> objsToMesh = new List<GameObject>();

	public List<GameObject> GetObjectsToCombine(){
		if(objsToMesh == null) objsToMesh = new List<GameObject>();
		return objsToMesh;
	}

	// Gathers the objects' materials into the results (the objects keep their own).
	public void CreateAtlases(){
		if(textureBakeResults == null) textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();
		List<Material> mats = new List<Material>();
		foreach(GameObject go in GetObjectsToCombine()){
			Renderer r = go == null ? null : go.GetComponent<Renderer>();
			if(r == null) continue;
			foreach(Material m in r.sharedMaterials){
				if(m != null && !mats.Contains(m)) mats.Add(m);
			}
		}
		// No atlas texture is packed here, unlike Mesh Baker, and resultMaterial is left as it
		// was.
		textureBakeResults.materials = mats.ToArray();
	}
}

// Keeps the objects to combine with a world-space copy of each one's mesh (taken when added or updated); Apply writes them into one Mesh on this object's MeshFilter.
public class MB3_MeshBaker : MonoBehaviour {
	public MB2_TextureBakeResults textureBakeResults;
	List<GameObject> objs = new List<GameObject>();
	Dictionary<GameObject, KeyValuePair<Vector3[], int[]>> parts = new Dictionary<GameObject, KeyValuePair<Vector3[], int[]>>();

	public void AddDeleteGameObjects(GameObject[] add, GameObject[] delete, bool disableRendererInSource){
		if(delete != null){
			foreach(GameObject go in delete){
				if(go == null || !objs.Remove(go)) continue;
				parts.Remove(go);
				Renderer r = go.GetComponent<Renderer>();
				if(disableRendererInSource && r != null) r.enabled = true;
			}
		}
		if(add != null){
			foreach(GameObject go in add){
				if(go == null || objs.Contains(go)) continue;
				objs.Add(go);
				Snapshot(go);
				Renderer r = go.GetComponent<Renderer>();
				if(disableRendererInSource && r != null) r.enabled = false;
			}
		}
	}

	public void UpdateGameObjects(GameObject[] gos, bool updateBounds, bool updateVertices, bool updateNormals, bool updateTangents, bool updateUV, bool updateUV1, bool updateUV2, bool updateColors, bool updateSkinningInfo){
		foreach(GameObject go in gos){
			// Every flag but updateVertices is ignored here.
			if(go != null && objs.Contains(go) && updateVertices) Snapshot(go);
		}
	}

	void Snapshot(GameObject go){
		MeshFilter mf = go.GetComponent<MeshFilter>();
		Mesh m = mf == null ? null : mf.sharedMesh;
		Vector3[] v = m == null ? new Vector3[0] : m.vertices;
		for(int i = 0; i < v.Length; i++) v[i] = go.transform.TransformPoint(v[i]);
		parts[go] = new KeyValuePair<Vector3[], int[]>(v, m == null ? new int[0] : m.triangles);
	}

	public void Apply(){
		Apply(true, true, true, true, true, true, true, true, true, null);
	}

	/// <summary>
	/// Only positions and triangles are written, all in one submesh. The normals, tangents, uvs,
	/// colors, uv1, uv2 and bones flags are ignored, whereas Mesh Baker would combine those
	/// channels too.
	/// </summary>
	public void Apply(bool triangles, bool vertices, bool normals, bool tangents, bool uvs, bool colors, bool uv1, bool uv2, bool bones, Action<Mesh> uv2GenerationMethod){
		MeshFilter mf = GetComponent<MeshFilter>();
		if(mf == null) mf = gameObject.AddComponent<MeshFilter>();
		if(mf.sharedMesh == null) mf.sharedMesh = new Mesh();
		Mesh mesh = mf.sharedMesh;
		List<Vector3> allVerts = new List<Vector3>();
		List<int> allTris = new List<int>();
		foreach(GameObject go in objs){
			KeyValuePair<Vector3[], int[]> part = parts[go];
			foreach(int t in part.Value) allTris.Add(allVerts.Count + t);
			allVerts.AddRange(part.Key);
		}
		if(triangles) mesh.Clear();
		if(vertices || triangles) mesh.vertices = allVerts.ToArray();
		if(triangles) mesh.triangles = allTris.ToArray();
		mesh.RecalculateBounds();
		if(uv2GenerationMethod != null) uv2GenerationMethod(mesh);
	}

	public void ClearMesh(){
		objs.Clear();
		parts.Clear();
		MeshFilter mf = GetComponent<MeshFilter>();
		if(mf != null && mf.sharedMesh != null) mf.sharedMesh.Clear();
	}
}

namespace DigitalOpus.MB.Core {
	public class MB3_MeshCombiner {
		// Sets the renderer's local bounds to the box around its bones.
		public static void UpdateSkinnedMeshApproximateBoundsFromBonesStatic(Transform[] bones, SkinnedMeshRenderer smr){
			Vector3 min = Vector3.zero, max = Vector3.zero;
			bool any = false;
			foreach(Transform b in bones){
				if(b == null) continue;
				Vector3 p = smr.transform.InverseTransformPoint(b.position);
				if(!any){ min = max = p; any = true; continue; }
				for(int i = 0; i < 3; i++){
					min[i] = Mathf.Min(min[i], p[i]);
					max[i] = Mathf.Max(max[i], p[i]);
				}
			}
			if(any) smr.localBounds = new Bounds((min + max) * 0.5f, max - min);
		}
	}
}
