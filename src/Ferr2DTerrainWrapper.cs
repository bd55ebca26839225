/*
 * Rebuilds a Ferr2D path terrain from a drawable config. It first resets every existing path point
 * to (0,-50) and places point 1 at the origin. Each element then sets the next point by stepping
 * from the previous one by its length and rotation. A last point drops to y -50 under the final x,
 * and the path is closed. The terrain is rebuilt and moved to the config's X and Y.
 */
using Ferr;
using UnityEngine;
using UnityEngine.Serialization;

public class Ferr2DTerrainWrapper : MonoBehaviour, TerrainWrapper {
    [SerializeField] 
    private Ferr2DT_PathTerrain PathTerrain;

    public void Setup(DrawableConfig drawable) {
        float x = 0;
        float y = 0;

        for (int i = 0; i < PathTerrain.PathData.Count; i++) {
            PathTerrain.PathData[i] = new Vector2(0,-50);
        }

        PathTerrain.PathData[1] = new Vector2(0,0);
        
        var pointType = PointType.Sharp;
        var index = 2;
        foreach (var element in drawable.Elements) {
            // Points are only appended past index 3, so indices 2 and 3 reuse points that already
            // exist.
            if (index > 3) {
                PathTerrain.AddPoint(Vector2.zero, index, pointType);
            }
            
            // 32.11875 units per 100 length, for example length 50 at rotation 0 moves x by about
            // 16.06.
            x += 32.11875f * element.Length / 100 * Mathf.Cos(Mathf.PI * element.Rotation /180);
            y += 32.11875f * element.Length / 100 * Mathf.Sin(Mathf.PI * element.Rotation / 180);

            PathTerrain.PathData[index] = new Vector2(x, y);
            index++;
        }

        if (index >= PathTerrain.PathData.Count) {
            PathTerrain.AddPoint(Vector2.zero, index, PointType.Sharp);
        }
        
        PathTerrain.PathData[index] = new Vector2(x, -50);

        PathTerrain.PathData.Closed = true;
        
        PathTerrain.PathData.SetDirty();
        PathTerrain.Build(true);
        
        PathTerrain.transform.position = new Vector3(drawable.X, drawable.Y, -0.2f);
    }

    public void ApplyTheme(Sprite edge, Sprite fill) {
       PathTerrain.TerrainMaterial.edgeMaterial.mainTexture = edge.texture;
       PathTerrain.TerrainMaterial.fillMaterial.mainTexture = fill.texture;
    }
}
