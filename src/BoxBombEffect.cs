/*
 * Scatters a pooled box into its rigid-body pieces: Play gives each piece a random impulse and
 * hands the object back to the pool after LiveTime, and ResetData puts the pieces back where Awake
 * found them.
 */
using UnityEngine;

public class BoxBombEffect : EffectBase
{
    public Vector2 BombForce;

    Rigidbody[] AllBody;
    Vector3[] AllLocalPos;
    Quaternion[] AllLocalRot;

    void Awake()
    {
        // Start positions and rotations are captured once so ResetData can reassemble the box for
        // pool reuse.
        AllBody = GetComponentsInChildren<Rigidbody>();
        AllLocalPos = new Vector3[AllBody.Length];
        AllLocalRot = new Quaternion[AllBody.Length];

        for (int i = 0; i < AllBody.Length; i++)
        {
            AllLocalPos[i] = AllBody[i].transform.localPosition;
            AllLocalRot[i] = AllBody[i].transform.localRotation;
        }
    }

    public override void Play(bool IsLimit, float playLevel = 1)
    {
        for (int i = 0; i < AllBody.Length; i++)
        {
            float num=0.5f;
            // IsLimit keeps the sideways x part between 0.5 and 1; otherwise it ranges from -1 to
            // 1, so pieces can fly either way.
            if(!IsLimit){
                num=-1;
            }
            // Direction parts are drawn per piece and scaled by a random magnitude between
            // BombForce.x and BombForce.y times playLevel, e.g. direction (0.7, 0.5, -0.3) with
            // magnitude 4 and playLevel 1 gives an impulse of (2.8, 2, -1.2).
            AllBody[i].AddForce(new Vector3(UnityEngine.Random.Range(num, 1f), UnityEngine.Random.Range(0.2f, 1f), UnityEngine.Random.Range(-1f, 0.2f)) * UnityEngine.Random.Range(BombForce.x, BombForce.y)*playLevel, ForceMode.Impulse);
       }
        Invoke("ToDestroy", LiveTime);
    }

    public override void ResetData()
    {
        for (int i = 0; i < AllBody.Length; i++)
        {
            // Velocities are cleared along with the poses, or a reused box would keep the motion
            // from its last blast.
            AllBody[i].velocity = Vector3.zero;
            AllBody[i].angularVelocity = Vector3.zero;
            AllBody[i].transform.localPosition = AllLocalPos[i];
            AllBody[i].transform.localRotation = AllLocalRot[i];
        }
    }

    protected override void ToDestroy()
    {
        CInstance<PrefabRetrieveManager>.GetInstance().AddGameObject(gameObject);
    }
}
