/*
 * Draws a two-point Vectrosity line between an avatar and a hook and redraws it every frame.
 * RenderRope must be called first to set the line and its targets, and MathHelper must be set
 * before Update draws anything. DestroyRope clears the line, which stops the updates.
 */
using UnityEngine;
using MiratraUtils;
using Vectrosity;

public class RopeRenderer : MonoBehaviour {
    private VectorLine _line;
    
    private Avatar _avatar;
    private Hook _hook;

    private float ropeWidth;

    private void Start() {
        // The width scales with the safe area height relative to 1334, for example a height of 667
        // gives a width of 2.
        ropeWidth = 4f * Screen.safeArea.size.y / 1334f;
    }

    public AngleCalculator MathHelper { private get; set; }

    private void Update() {
        if (_line == null) {
            return;
        }

        if (MathHelper == null) {
            return;
        }
        
        var angle = MathHelper.CalculateAngleBetween(_hook.transform.position, _avatar.transform.position);
        // The rope start is the avatar's rope offset rotated about the avatar by this angle, for
        // example an angle of 90 rotates it by -90 degrees.
        var offsetAngle = -1f * (180 - angle);
        var euler = new Vector3(0, 0, offsetAngle);

        var ropeStart = MathHelper.RotatePointAroundPivot(_avatar.transform.position + _avatar.AvatarRenderer.RopeOffset,
                                                          _avatar.transform.position,
                                                          euler);

        _line.points3[0] = ropeStart;
        _line.points3[1] = _hook.transform.position;
        
        _line.lineWidth = ropeWidth;
        _line.Draw();
    }

    public void RenderRope(Avatar avatar, Hook hook) {
        _hook = hook;
        _avatar = avatar;

        _line = VectorLine.SetLine(Color.black, new Vector3[] { avatar.transform.position, 
                                                               hook.transform.position });
        _line.lineWidth = 2f;
    }

    public void DestroyRope() {
        VectorLine.Destroy(ref _line);
        _line = null;
    }
}
