/*
 * Builds texture atlases on the target's texture baker into a new results asset and Diffuse
 * material, times only that step, then clears the target's mesh baker and rebuilds its combined
 * mesh from the texture baker's objects.
 */
using UnityEngine;

public class BakeTexturesAtRuntime : MonoBehaviour {

    public GameObject target;

    float elapsedTime;

    void OnGUI() {
        GUILayout.Label("Time to bake textures: " + elapsedTime);
        if (GUILayout.Button("Combine textures & build combined mesh")) {
            MB3_MeshBaker mom = target.GetComponent<MB3_MeshBaker>();
            MB3_TextureBaker tb = target.GetComponent<MB3_TextureBaker>();
            tb.textureBakeResults = ScriptableObject.CreateInstance<MB2_TextureBakeResults>();
            tb.resultMaterial = new Material(Shader.Find("Diffuse"));
            float startTime = Time.realtimeSinceStartup;
            tb.CreateAtlases();
            elapsedTime = Time.realtimeSinceStartup - startTime;
            mom.ClearMesh();
            // Hands the atlas results just built to the mesh baker before its objects are added
            // and applied.
            mom.textureBakeResults = tb.textureBakeResults;
            mom.AddDeleteGameObjects(tb.GetObjectsToCombine().ToArray(), null, true);
            mom.Apply();
        }
    }
}
