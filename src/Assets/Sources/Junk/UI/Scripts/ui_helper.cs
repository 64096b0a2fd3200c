/*
 * Publishes the most recently awakened instance through a static field and, on Awake, looks up two
 * shaders by name for other code to read.
 */
using UnityEngine;

[System.Serializable]
public class ui_helper : MonoBehaviour {
	public Shader shader;
	public Shader shaderHL;
	public RenderTexture rtHL;
	[System.NonSerialized]
	public static ui_helper instance;

	public virtual void Awake (){
		instance = this;
		shader = Shader.Find("GAME/2DBackfaceCulled");
		shaderHL = Shader.Find("tk2d/AdditiveVertexColor");
	}

	public virtual void Main(){}
}
