/*
 * Helpers for post-processing components: building a hidden material from a shader, checking
 * image-effect and render-texture support, switching one keyword of a set on, and drawing a
 * one-pixel frame around a render texture with a material pass.
 */
using UnityEngine;

public class PostProcessBase : MonoBehaviour
{
	/// <summary>
	/// Returns null without a shader; otherwise a new material flagged DontSave. The result reaches
	/// the caller only through the return value, not through the postProcessMat argument.
	/// </summary>
	protected Material CreateMaterial (Shader postProcessShader, Material postProcessMat)
	{
		if (null == postProcessShader)
		{
			return null;			
		}

		postProcessMat = new Material (postProcessShader);
        postProcessMat.hideFlags = HideFlags.DontSave;

        return postProcessMat;
	}
	
	public static bool CheckCapacity ()
	{
		if (!SystemInfo.supportsImageEffects || !SystemInfo.supportsRenderTextures)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Enables kws[curValidId] and disables the others; an out-of-range id disables all, and
	/// per-keyword exceptions are ignored.
	/// </summary>
	protected void SetMatKw (Material mat, string[] kws, int curValidId)
	{
		if (null == kws || 0 == kws.Length)
		{
			return;
		}
		
		for (int i = 0; i < kws.Length; i++)
		{
			try 
			{
				if (i == curValidId)
				{
					mat.EnableKeyword(kws[i]);
				}
				else 
				{
					mat.DisableKeyword(kws[i]);
				}
			}
			catch 
			{
				
			}
		}
	}
	
	/// <summary>
	/// Draws four quads in the 0..1 orthographic space of dest: left, right, bottom and top strips,
	/// each one pixel thick. For a 512-wide target the side strips are 1/512 ≈ 0.00195 wide. dest
	/// is left as the active render target after the call.
	/// </summary>
	protected  void DrawBorder (RenderTexture dest, Material mat, int passId) 
	{
        float x0, x1, y0, y1;
        float v0 = 0.0f, v1 = 0.0f;

        RenderTexture.active = dest;
        
        bool invertY = true;
        
		GL.PushMatrix ();
        GL.LoadOrtho();

        mat.SetPass(passId);

        // invertY is fixed at true, so each quad's v runs from 1 at its bottom edge to 0 at its
        // top, flipping the texture vertically.
        v0 = invertY ? 1.0f : 0.0f;
        v1 = invertY ? 0.0f : 1.0f;

        float lineW = 1.0f;

        x0 = 0.0f;
        x1 = 0.0f + lineW / (dest.width * 1.0f);
        y0 = 0.0f;
        y1 = 1.0f;

        GL.Begin(GL.QUADS);
        GL.TexCoord2(0.0f, v0);
        GL.Vertex3(x0, y0, 0.1f);

        GL.TexCoord2(1.0f, v0);
        GL.Vertex3(x1, y0, 0.1f);

        GL.TexCoord2(1.0f, v1);
        GL.Vertex3(x1, y1, 0.1f);

        GL.TexCoord2(0.0f, v1);
        GL.Vertex3(x0, y1, 0.1f);


        x0 = 1.0f - lineW / (dest.width * 1.0f);
        x1 = 1.0f;
        y0 = 0.0f;
        y1 = 1.0f;

        GL.TexCoord2(0.0f, v0);
        GL.Vertex3(x0, y0, 0.1f);

        GL.TexCoord2(1.0f, v0);
        GL.Vertex3(x1, y0, 0.1f);

        GL.TexCoord2(1.0f, v1);
        GL.Vertex3(x1, y1, 0.1f);

        GL.TexCoord2(0.0f, v1);
        GL.Vertex3(x0, y1, 0.1f);

         
        x0 = 0.0f;
        x1 = 1.0f;
        y0 = 0.0f;
        y1 = 0.0f + lineW / (dest.height * 1.0f);

        GL.TexCoord2(0.0f, v0);
        GL.Vertex3(x0, y0, 0.1f);

        GL.TexCoord2(1.0f, v0);
        GL.Vertex3(x1, y0, 0.1f);

        GL.TexCoord2(1.0f, v1);
        GL.Vertex3(x1, y1, 0.1f);

        GL.TexCoord2(0.0f, v1);
        GL.Vertex3(x0, y1, 0.1f);


        x0 = 0.0f;
        x1 = 1.0f;
        y0 = 1.0f - lineW / (dest.height * 1.0f);
        y1 = 1.0f;

        GL.TexCoord2(0.0f, v0);
        GL.Vertex3(x0, y0, 0.1f);
                   
        GL.TexCoord2(1.0f, v0);
        GL.Vertex3(x1, y0, 0.1f);

        GL.TexCoord2(1.0f, v1);
        GL.Vertex3(x1, y1, 0.1f);

        GL.TexCoord2(0.0f, v1);
        GL.Vertex3(x0, y1, 0.1f);

        GL.End();
        
		GL.PopMatrix ();
    }
}
