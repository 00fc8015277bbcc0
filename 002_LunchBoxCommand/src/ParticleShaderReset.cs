/*
 * On Awake, replaces the shader of this particle renderer's shared material with the one named in
 * shaderStr, and logs a warning if no shader has that name.
 */
using UnityEngine;

public class ParticleShaderReset : MonoBehaviour
{
	[SerializeField]private string shaderStr;
		
	void Awake()
	{
		ParticleSystem pSystem = GetComponent<ParticleSystem>();
		
		//指定のシェーダーがあったとき
		Shader shader = Shader.Find(shaderStr);
		if( shader != null )
		{
			// Changing sharedMaterial affects every renderer that uses this material, not only
			// this object.
			pSystem.GetComponent<Renderer>().sharedMaterial.shader = shader;	
		}
	   else
	   {
		   Debug.LogWarning( shaderStr + " シェーダーが見つかりません。" );
		}
		
	}
}
