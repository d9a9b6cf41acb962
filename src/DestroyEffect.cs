/*
 * Destroys its GameObject once the ParticleSystem on the same object, with its children, is no
 * longer alive.
 */
using System;
using UnityEngine;

public class DestroyEffect : MonoBehaviour
{
    private ParticleSystem effect;

    private void Start()
    {
        this.effect = base.GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (!this.effect.IsAlive())
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
