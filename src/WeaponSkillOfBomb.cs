/*
 * Sets off child colliders one by one, one every Frequency seconds, and then stops firing. For
 * example, 3 colliders at Frequency 0.5 go off at 0, 0.5 and 1 s, and firing ends at 1.5 s.
 */
using UnityEngine;

public class WeaponSkillOfBomb : WeaponSkill {
    private int currentBombIndex;

    protected override void Update()
    {
    }

    protected override void Begin() {
        for (int i = 0; i < collider.Length; i++)
        {
            collider[i].Sleep();
        }
    }

    public override void ChangeFire(bool state, int direction = 1)
    {
        IsFire = state;
        if(state) {
            // Restarting cancels any pending step.
            CancelInvoke("_NextBomb");
            currentBombIndex = -1;
            _NextBomb();
        }
    }

    private void _NextBomb() {
        currentBombIndex++;
        if(currentBombIndex == collider.Length) {
            ChangeFire(false,1);
            return;
        }

        collider[currentBombIndex].Reset();

        Invoke("_NextBomb", GetConfig().Frequency);
    }
}
