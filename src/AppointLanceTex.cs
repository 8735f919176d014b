/*
 * Scrolls the beam's texture along its length. Each mesh update moves the V offset by textureSpeed
 * per second, wrapped into [0,1), and sets the V span to length / textureLength so the texture
 * repeats rather than stretches. For example, a beam of length 250 with textureLength 100 shows
 * 2.5 repeats.
 */
using UnityEngine;

public class AppointLanceTex : AppointLance
{
    private float m_coreV;
    private float textureSpeed = 1;
    private float textureLength = 100;

    public override void New(Model model, InfoBullet infoBullet, int faction)
    {
        base.New(model, infoBullet, faction);

        textureSpeed = model.infoModel.param.GetFloat("textureSpeed", textureSpeed);
        textureLength = model.infoModel.param.GetFloat("textureLength", textureLength);
    }

    protected override void _OnUpdateMesh(float growth, float length)
    {
        base._OnUpdateMesh(growth, length);

        m_coreV -= Time.deltaTime * textureSpeed;
        // Wrapping keeps the offset from growing without bound.
        m_coreV = Mathf.Repeat(m_coreV, 1);

        //uv贴图的值0--1的百分比 

        float height = length / textureLength;

        m_UV[0] = new Vector2(0, m_coreV);
        m_UV[1] = new Vector2(1f, m_coreV);
        m_UV[2] = new Vector2(0, height + m_coreV);
        m_UV[3] = new Vector2(1f, height + m_coreV);

        _filter.mesh.uv = m_UV;
    }
}
