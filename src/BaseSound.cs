/*
 * MonoBehaviour whose constructor, Start and Update are all empty, so it does nothing.
 */
using UnityEngine;

    public class BaseSound : MonoBehaviour
    {
        public BaseSound()
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
