/*
 * Looks up the hidden motion vector shader by name and caches it, and a failed lookup is retried
 * on the next access.
 */
using UnityEngine;

public class MotionVectorMaterialFactory
{
    private static Shader m_motionVectorShader;
    public static Shader MotionVectorShader
    {
        get
        {
            if (!m_motionVectorShader)
                m_motionVectorShader = Shader.Find("Hidden/Motion Vectors");
            return m_motionVectorShader;
        }
    }

    public static Material NewMaterial()
    {
        return new Material(MotionVectorShader);
    }
}
