/*
 * Extends the medic beam with two texture layers that scroll along it in opposite directions. New
 * adds a second UV set. Each mesh update advances both offsets and rewrites uv and uv2, so the
 * texture repeats once per textureLength units of beam.
 */
using UnityEngine;

public class MedicLinkTexCross : MedicLink {
    public Vector2[] m_UV2;
    float m_coreV1;
    float m_coreV2;

    float textureSpeed = 1;
    float textureLength = 100;

    public override void New( Model model, InfoBullet infoBullet, int faction) {
        base.New( model, infoBullet, faction );
        textureSpeed = model.infoModel.param.GetFloat( "textureSpeed", textureSpeed );
        textureLength = model.infoModel.param.GetFloat( "textureLength", textureLength );
        m_UV2 = new Vector2[ 4 ];
        _filter.mesh.uv2 = m_UV2;
    }

    protected override void _OnUpdateMesh( float growth, float length ) {
        base._OnUpdateMesh( growth, length );
        m_coreV1 += Time.deltaTime * textureSpeed;
        // The second layer runs backwards at 1.5× speed; Repeat keeps both offsets in [0,1).
        m_coreV2 -= Time.deltaTime * textureSpeed*1.5f;
        m_coreV1 = Mathf.Repeat( m_coreV1, 1 );
        m_coreV2 = Mathf.Repeat( m_coreV2, 1 );
        // Example: a 250-unit beam with textureLength 100 spans 2.5 in v, so the texture tiles two
        // and a half times.
        var v0 = length / textureLength;

        m_UV[ 0 ] = new Vector2( 0, m_coreV1 );
        m_UV[ 1 ] = new Vector2( 1, m_coreV1 );
        m_UV[ 2 ] = new Vector2( 0, v0 + m_coreV1 );
        m_UV[ 3 ] = new Vector2( 1, v0 + m_coreV1 );
        _filter.mesh.uv = m_UV;

        // u is swapped on uv2, mirroring the second layer across the beam.
        m_UV2[ 0 ] = new Vector2( 1, m_coreV2 );
        m_UV2[ 1 ] = new Vector2( 0, m_coreV2 );
        m_UV2[ 2 ] = new Vector2( 1, v0 + m_coreV2 );
        m_UV2[ 3 ] = new Vector2( 0, v0 + m_coreV2 );
        _filter.mesh.uv2 = m_UV2;
    }
}
