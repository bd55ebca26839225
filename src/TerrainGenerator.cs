using System.Collections.Generic;
using UnityEngine;

public class TerrainGenerator : MonoBehaviour {

    [SerializeField] 
    private GameObject TerrainPrefab; 

    #region Editor Methods
    
    #if UNITY_EDITOR
    
    private void OnValidate() {
    }
    #endif
    #endregion

    public List<Ferr2DTerrainWrapper> GenerateTerrain(List<DrawableConfig> terrains, Transform targetParent) {
        var wrappers = new List<Ferr2DTerrainWrapper>();
        foreach (var terrain in terrains) {
            if (terrain.Elements.Count == 0 ){
                continue;                
            }
            
            var inst = Instantiate(TerrainPrefab);
            var wrapper = inst.GetComponent<Ferr2DTerrainWrapper>();
            wrapper.ApplyTheme(Edge, Fill);
            wrapper.transform.SetParent(targetParent);
            wrapper.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            
            wrapper.Setup(terrain);
            wrappers.Add(wrapper);
        }
        
        return wrappers;
    }
    
    public Sprite Edge { private get; set; }

    public Sprite Fill { private get; set; }
}
