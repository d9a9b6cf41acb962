/*
 * A mine that sits on the terrain and, when driven over, knocks the car away from itself and costs
 * it Hurt health.
 */
using UnityEngine;
/// <summary>
/// 炸弹
/// </summary>
public class ItemBomb : ItemBase
{
    [Header("力度 x:最小值   y最大值")]
    public Vector2 bombForce;
    [Header("伤害,百分比伤害")]
    public float Hurt = 0.1f;
    protected override void _correctPosition()
    {
        base._correctPosition();
        RaycastHit hit;
        // Casts down up to 20 units onto the terrain layer and rests the bomb 0.1 above the hit
        // point; with no hit it stays where it is.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 20, LayerMask.GetMask(DefineLayerName.TerrainLayerName)))
        {
            transform.position = hit.point + Vector3.up * 0.1f;
        }
    }


    protected override void ItemFeature(CarBase car)
    {
        base.ItemFeature(car);
        int tX = -1;
        if (transform.position.x < car.transform.position.x)
        {
            tX = 1;
        }

        float y = Random.Range(0.3f, 0.8f);
        float force = Random.Range(bombForce.x, bombForce.y);
        // Dividing by y keeps the upward push equal to force while a low y gives a bigger sideways
        // push: y 0.5 and force 10 give (±20, 10, 0).
        Vector3 forceFinal = new Vector3(tX, y, 0) * force * (1/y);
        car.GetRigidBody().AddForce(forceFinal, ForceMode.Impulse);
        
        car.AddHp(-Hurt, true);


    }
}
