/*
 * Toggles an on-screen grid drawn with Vectrosity lines and sets a label to show whether it is on.
 * The grid counts as on exactly when the line list is non-empty, so Toggle uses that list as its
 * only state.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Vectrosity;

public class GridRenderer : MonoBehaviour
{
    [SerializeField] 
    private TextMeshProUGUI Label;

    [SerializeField] 
    private Color darkColor;
    
    [SerializeField] 
    private Color lightColor;

    private readonly List<VectorLine> _lines = new List<VectorLine>();
    
    public void Toggle() {
        if (_lines.Count == 0) {
            RenderGrid();
            Label.text = "Grid : ON";
        }
        else {
            ClearGrid();
            Label.text = "Grid : OFF";
        }
    }
    
    private void RenderGrid() {
        // A cell is one tenth of one sixteenth of the safe area width, for example a width of 1600
        // gives cells of 10.
        var cellSize = Screen.safeArea.size.x / 16 / 10;
        // Draws 120 horizontal lines from y equal to one cell up to 120 cells, each 120 cells
        // long.
        for (var x = 1; x < 121; x++) {
            // Every tenth line uses the dark color, which marks off blocks of ten cells.
            var  color = x % 10 == 0 ? darkColor : lightColor;
            
            var line = VectorLine.SetLine(color, new Vector2(0, cellSize * x), new Vector2(cellSize * 120, cellSize * x));
            line.lineWidth = 4;
            _lines.Add(line);
        }

        for (var x = 1; x < 121; x++) {
            var color = x % 10 == 0 ? darkColor : lightColor;
            
            
            var line = VectorLine.SetLine(color, new Vector2(x * cellSize, 0), new Vector2(x * cellSize, cellSize * 120));
            line.lineWidth = 4;
            _lines.Add(line);
        }
    }
    
    private void ClearGrid() {
        foreach (var vectorLine in _lines) {
            // The line is copied into a local because a foreach variable cannot be passed by ref.
            var line = vectorLine;
            VectorLine.Destroy(ref line);
        }
        
        _lines.Clear();
    }
}
