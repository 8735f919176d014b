/**
 * Reference:
 * http://forum.unity3d.com/threads/46395-Draw-Rectangle-with-line-and-mesh
 * Extend to:
 * Draw Rectangle with corners
 */

using UnityEngine;

public class TargetSelectEffect : MonoBehaviour {

    /// <summary>
    /// Number of concentric rings; each ring owns 32 vertices and 72 triangle indices in the mesh
    /// arrays.
    /// </summary>
    private const int frameCount = 5;
    private const float cornerSize = 48;		//each frame appears cornerSize range

    /// <summary>
    /// Created in Init and destroyed in OnDestroy.
    /// </summary>
    private Material m_Material;

    /// <summary>
    /// Counts down from animTime while the ring sweep plays; zero means a sweep just finished or
    /// none has started.
    /// </summary>
    private float m_AnimTimer;
    //anim has 1 second
    private const float animTime = 1f;

    /// <summary>
    /// Reuses an existing child named TargetSelectEffect on the target, so repeated calls do not
    /// stack effects.
    /// </summary>
    public static TargetSelectEffect FindOrCreateSelectEffect(Unit target)
    {
        Transform eff = target.transform.Find("TargetSelectEffect");
        if (eff == null)
        {
            return CreateSelectEffect(target);
        }
        else
        {
            return eff.GetComponent<TargetSelectEffect>();
        }
    }

    public static TargetSelectEffect CreateSelectEffect(Unit target)
    {
        // The box is 2.5 times the bound radius on each side, so a radius of 20 gives 50 by 50.
        float width = target.boundRadius * 2.5f;
        float height = target.boundRadius * 2.5f;
        GameObject selectEffect = new GameObject("TargetSelectEffect");
        TargetSelectEffect tse = selectEffect.AddComponent<TargetSelectEffect>();
        tse.Init(width, height, Color.white);
        selectEffect.transform.parent = target.transform;
        // Offset by 1 on local z; scale and rotation are reset so the box keeps the size Init gave
        // it.
        selectEffect.transform.localPosition = new Vector3(0, 0, 1);
        selectEffect.transform.localScale = Vector3.one;
        selectEffect.transform.localEulerAngles = Vector3.zero;

        return selectEffect.GetComponent<TargetSelectEffect>();
    }

    /// <summary>
    /// Same setup as CreateSelectEffect, but with an explicit width and height and any GameObject
    /// as parent.
    /// </summary>
    public static TargetSelectEffect Create(float x, float y, GameObject target)
    {
        GameObject selectEffect = new GameObject("TargetSelectEffect");
        TargetSelectEffect tse = selectEffect.AddComponent<TargetSelectEffect>();
        tse.Init(x, y, Color.white);
        selectEffect.transform.parent = target.transform;
        selectEffect.transform.localPosition = new Vector3(0, 0, 1);
        selectEffect.transform.localScale = Vector3.one;
        selectEffect.transform.localEulerAngles = Vector3.zero;

        return selectEffect.GetComponent<TargetSelectEffect>();
    }

    public Color color
    {
        get
        {
            // Goes through MeshRenderer.material, which works on the renderer's own material
            // instance.
            return gameObject.GetComponent<MeshRenderer>().material.color;
        }
        set
        {
            gameObject.GetComponent<MeshRenderer>().material.color = value;
        }
    }

    public bool shown
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Zeroes every vertex alpha and the animation timer before deactivating, so the next Show
    /// starts from invisible rings.
    /// </summary>
    public void Hide()
    {
        if (!shown)
            return;

        m_AnimTimer = 0;

        Color[] clrs = new Color[8 * 4 * frameCount];
        for (int i = 0; i < 8 * 4 * frameCount; i++)
            clrs[i] = new Color(1, 1, 1, 0);
        GetComponent<MeshFilter>().mesh.colors = clrs;

        gameObject.SetActive(false);
    }

    public void Show()
    {
        if (shown)
            return;

        gameObject.SetActive(true);

        // Starts the one-second sweep that Update plays.
        m_AnimTimer = animTime;
    }

    public void OnDestroy()
    {
        // Frees the material made in Init, since a material created with new is not released along
        // with the GameObject.
        Object.DestroyImmediate(m_Material);
    }

    public void Init(float width, float height, Color color)
    {
        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();

        // Each instance gets its own material from the Sprites/Default shader, textured with the
        // TargetSelect image.
        m_Material = new Material(Shader.Find("Sprites/Default"));
        mr.material = m_Material;
        mr.material.mainTexture = Resources.Load<Texture>("Misc/Image/TargetSelect");

        Mesh msh = GetComponent<MeshFilter>().mesh;

        //define vertices, colors, triangles
        //from center to outside => grow up
        Color[] colors = new Color[8 * 4 * frameCount];
        // The tint is forced to half alpha, on top of the vertex alpha that Update animates.
        color.a = 0.5f;
        mr.material.color = color;
        // 4 strips x 3 quads x 2 triangles x 3 indices = 72 indices per ring, times frameCount
        // rings.
        int[] tris = new int[4 * 3 * 6 * frameCount];


        //here:
        //#32 = 4 * 8
        //(8 for every 2 rectangles, 2 for side and corner, 4 for 4 sides)
        
        //8 rectangle with 48 * n padding
        Vector3[] vertices = new Vector3[8 * 4 * frameCount];


        Vector2[] uvs = new Vector2[8 * 4 * frameCount];

        float currPading = 0;
        for (int i = 0; i < 8 * 4 * frameCount; i++ )
            colors[i] = Color.white;
        for (int i = 0; i < frameCount; i++)
        {

            // x0 to x3 mark one ring's horizontal stops: the inner end of the corner arm, the box
            // edge (x1 and x2 are equal), and the outer edge. With width 50 on ring 0, x0 = -23,
            // x1 = x2 = 25 and x3 = 73; ring 1 adds 48 to each.
            float x0 = width / 2 + currPading - cornerSize;
            float x1 = width / 2 + currPading;
            float x2 = width / 2 + currPading;
            float x3 = width / 2 + currPading + cornerSize;

            float y0 = height / 2 + currPading - cornerSize;
            float y1 = height / 2 + currPading;
            float y2 = height / 2 + currPading;
            float y3 = height / 2 + currPading + cornerSize;

            // Each following ring starts one cornerSize further out, so ring 1's inner edge at 73
            // meets ring 0's outer edge.
            currPading += cornerSize;

            int triPStartIndex = i * 4 * 3 * 6;     //index of tris, every outter has 72
            int vertexPStartIndex = i * 32;  //index of vertices, every outter has 32

            //four rectangels
            for (int rect = 0; rect < 2; rect++)
            {
                // Rect 0 is the top strip and rect 1 the right strip. Each strip is two rows of
                // four vertices, and quad j joins columns j and j+1 of both rows.
                for (int j = 0; j < 3; j++)
                {
                    tris[triPStartIndex + 18 * rect + j * 6] = vertexPStartIndex + rect * 8 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 1] = vertexPStartIndex + rect * 8 + 1 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 2] = vertexPStartIndex + rect * 8 + 5 + j;

                    tris[triPStartIndex + 18 * rect + j * 6 + 3] = vertexPStartIndex + rect * 8 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 4] = vertexPStartIndex + rect * 8 + 5 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 5] = vertexPStartIndex + rect * 8 + 4 + j;
                }
            }
            // Bottom and left strips are mirror images of top and right, so their quads list the
            // corners in reverse order to keep every triangle facing the same way.
            for (int rect = 2; rect < 4; rect++)
            {
                for (int j = 0; j < 3; j++)
                {
                    tris[triPStartIndex + 18 * rect + j * 6] = vertexPStartIndex + rect * 8 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 1] = vertexPStartIndex + rect * 8 + 4 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 2] = vertexPStartIndex + rect * 8 + 5 + j;

                    tris[triPStartIndex + 18 * rect + j * 6 + 3] = vertexPStartIndex + rect * 8 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 4] = vertexPStartIndex + rect * 8 + 5 + j;
                    tris[triPStartIndex + 18 * rect + j * 6 + 5] = vertexPStartIndex + rect * 8 + 1 + j;
                }
            }



            // Top strip, vertices 0 to 7, has an outer row at y3 and an inner row at y2, spanning
            // -x2 to x2. The u values 0, 0.25, 0.75 and 1 give the corner pieces the outer
            // quarters of the texture and stretch the middle half along the side.
            vertices[vertexPStartIndex] = new Vector3(-x2, y3, 0);
            uvs[vertexPStartIndex] = new Vector2(0f, 1);

            vertices[vertexPStartIndex + 1] = new Vector3(-x0, y3, 0);
            uvs[vertexPStartIndex + 1] = new Vector2(0.25f, 1);

            vertices[vertexPStartIndex + 2] = new Vector3(x0, y3, 0);
            uvs[vertexPStartIndex + 2] = new Vector2(0.75f, 1);

            vertices[vertexPStartIndex + 3] = new Vector3(x2, y3, 0);
            uvs[vertexPStartIndex + 3] = new Vector2(1f, 1);

            vertices[vertexPStartIndex + 4] = new Vector3(-x2, y2, 0);
            uvs[vertexPStartIndex + 4] = new Vector2(0f, 0);

            vertices[vertexPStartIndex + 5] = new Vector3(-x0, y2, 0);
            uvs[vertexPStartIndex + 5] = new Vector2(0.25f, 0);

            vertices[vertexPStartIndex + 6] = new Vector3(x0, y2, 0);
            uvs[vertexPStartIndex + 6] = new Vector2(0.75f, 0);

            vertices[vertexPStartIndex + 7] = new Vector3(x2, y2, 0);
            uvs[vertexPStartIndex + 7] = new Vector2(1f, 0);

            // Right strip, vertices 8 to 15: outer column at x3, inner column at x1, running from
            // y2 down to -y2.
            vertices[vertexPStartIndex + 8] = new Vector3(x3, y2, 0);
            uvs[vertexPStartIndex + 8] = new Vector2(0f, 1);

            vertices[vertexPStartIndex + 9] = new Vector3(x3, y0, 0);
            uvs[vertexPStartIndex + 9] = new Vector2(0.25f, 1);

            vertices[vertexPStartIndex + 10] = new Vector3(x3, -y0, 0);
            uvs[vertexPStartIndex + 10] = new Vector2(0.75f, 1);

            vertices[vertexPStartIndex + 11] = new Vector3(x3, -y2, 0);
            uvs[vertexPStartIndex + 11] = new Vector2(1f, 1);

            vertices[vertexPStartIndex + 12] = new Vector3(x1, y2, 0);
            uvs[vertexPStartIndex + 12] = new Vector2(0f, 0);

            vertices[vertexPStartIndex + 13] = new Vector3(x1, y0, 0);
            uvs[vertexPStartIndex + 13] = new Vector2(0.25f, 0);

            vertices[vertexPStartIndex + 14] = new Vector3(x1, -y0, 0);
            uvs[vertexPStartIndex + 14] = new Vector2(0.75f, 0);

            vertices[vertexPStartIndex + 15] = new Vector3(x1, -y2, 0);
            uvs[vertexPStartIndex + 15] = new Vector2(1f, 0);

            // Bottom strip, vertices 16 to 23: the top strip mirrored in y.
            vertices[vertexPStartIndex + 16] = new Vector3(-x2, -y3, 0);
            uvs[vertexPStartIndex + 16] = new Vector2(0f, 1);

            vertices[vertexPStartIndex + 17] = new Vector3(-x0, -y3, 0);
            uvs[vertexPStartIndex + 17] = new Vector2(0.25f, 1);

            vertices[vertexPStartIndex + 18] = new Vector3(x0, -y3, 0);
            uvs[vertexPStartIndex + 18] = new Vector2(0.75f, 1);

            vertices[vertexPStartIndex + 19] = new Vector3(x2, -y3, 0);
            uvs[vertexPStartIndex + 19] = new Vector2(1f, 1);

            vertices[vertexPStartIndex + 20] = new Vector3(-x2, -y1, 0);
            uvs[vertexPStartIndex + 20] = new Vector2(0f, 0);

            vertices[vertexPStartIndex + 21] = new Vector3(-x0, -y1, 0);
            uvs[vertexPStartIndex + 21] = new Vector2(0.25f, 0);

            vertices[vertexPStartIndex + 22] = new Vector3(x0, -y1, 0);
            uvs[vertexPStartIndex + 22] = new Vector2(0.75f, 0);

            vertices[vertexPStartIndex + 23] = new Vector3(x2, -y1, 0);
            uvs[vertexPStartIndex + 23] = new Vector2(1f, 0);

            // Left strip, vertices 24 to 31: the right strip mirrored in x.
            vertices[vertexPStartIndex + 24] = new Vector3(-x3, y2, 0);
            uvs[vertexPStartIndex + 24] = new Vector2(0f, 1);

            vertices[vertexPStartIndex + 25] = new Vector3(-x3, y0, 0);
            uvs[vertexPStartIndex + 25] = new Vector2(0.25f, 1);

            vertices[vertexPStartIndex + 26] = new Vector3(-x3, -y0, 0);
            uvs[vertexPStartIndex + 26] = new Vector2(0.75f, 1);

            vertices[vertexPStartIndex + 27] = new Vector3(-x3, -y2, 0);
            uvs[vertexPStartIndex + 27] = new Vector2(1f, 1);

            vertices[vertexPStartIndex + 28] = new Vector3(-x1, y2, 0);
            uvs[vertexPStartIndex + 28] = new Vector2(0f, 0);

            vertices[vertexPStartIndex + 29] = new Vector3(-x1, y0, 0);
            uvs[vertexPStartIndex + 29] = new Vector2(0.25f, 0);

            vertices[vertexPStartIndex + 30] = new Vector3(-x1, -y0, 0);
            uvs[vertexPStartIndex + 30] = new Vector2(0.75f, 0);

            vertices[vertexPStartIndex + 31] = new Vector3(-x1, -y2, 0);
            uvs[vertexPStartIndex + 31] = new Vector2(1f, 0);
        }


        msh.vertices = vertices;
        msh.triangles = tris;
        msh.uv = uvs;
        msh.colors = colors;

        // Starts hidden with all vertex alpha at zero; Show must be called to display it.
        Hide();
    }

    
    void Update()
    {
        if (Common.pause)
            return;

        // Cancels any rotation inherited from the parent so the box stays axis-aligned.
        transform.eulerAngles = Vector3.zero;

        if (m_AnimTimer > 0)
        {
            //reverse
            Color[] clrs = new Color[8 * 4 * frameCount];


            m_AnimTimer -= Time.deltaTime;
            if (m_AnimTimer <= 0)
            {
                m_AnimTimer = 0;

                //last frame will full show
                for (int i = 0; i < 8 * 4; i++)
                    clrs[i] = new Color(1, 1, 1, 1);
                // The outer rings are cleared, leaving ring 0, the first 32 vertices, as the
                // resting box.
                for (int i = 8 * 4; i < 8 * 4 * frameCount; i++)
                    clrs[i] = new Color(1, 1, 1, 0);
            }
            else
            {
                // One fifth of the one-second animTime, one slot per ring.
                float frameDuration = 0.2f;

                float showTime = 1 - m_AnimTimer;

                for (int frame = 0; frame < frameCount; frame++)
                {
                    // Rings light up from the outside in: ring 4 is solid from 0 to 0.2 s and ring
                    // 0 from 0.8 to 1.0 s. After its solid slot each ring fades linearly to zero
                    // over the next 0.2 s. At showTime 0.5, ring 2 has alpha 1, ring 3 has (0.6 -
                    // 0.5) / 0.2 = 0.5, and ring 4 is already 0.
                    float fadeOutStartTime = (frameCount - frame - 1) * frameDuration;
                    float fadeOutEndTime = fadeOutStartTime + frameDuration;
                    float fadeInEndTime = fadeOutEndTime + frameDuration;

                    float alpha = 0;

                    if (showTime >= fadeOutStartTime && showTime < fadeOutEndTime)
                    {
                        alpha = 1;
                    }
                    else if (showTime >= fadeOutEndTime && showTime < fadeInEndTime)
                    {
                        alpha = (fadeInEndTime - showTime) / frameDuration;
                    }

                    // All 32 vertices of a ring share one alpha.
                    for (int i = frame * 4 * 8; i < (frame + 1) * 4 * 8; i++)
                        clrs[i] = new Color(1, 1, 1, alpha);
                }
            }

            // A new color array is built and assigned on every frame of the sweep.
            GetComponent<MeshFilter>().mesh.colors = clrs;
        }
        else
        {
            // Once a sweep has finished, the next frame resets the timer, so while shown the sweep
            // repeats about every second.
            m_AnimTimer = animTime;
        }
    }
}
