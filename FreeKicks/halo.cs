using UnityEngine;

public class halo : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Reads _Color but writes _TintColor, so the alpha pulse shows only in shaders that use
        // the tint property.
        Color col = renderer.material.GetColor("_Color");
        // Alpha follows |sin(time)|, one full fade in and out about every 3.14 seconds.
        col.a = Mathf.Abs( Mathf.Sin(Time.time));
        renderer.material.SetColor("_TintColor", col);
	}
}
