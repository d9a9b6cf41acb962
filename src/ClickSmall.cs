/*
 * Press feedback for a BaseClickStyle object: PressOn shrinks local x and y scale, and PressOff
 * grows it back, ending at the scale cached in Start. A release that arrives mid-shrink only sets
 * isBig, and ChangeSmall starts ChangeBig itself when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

    public class ClickSmall : MonoBehaviour, BaseClickStyle
    {
        /// <summary>
        /// Scale change per frame on x and y, also the step of the counters compared with target.
        /// </summary>
        public float index = 0.095f;
        public float target = 0.95f;
        private bool isChange;
        private bool isBig;
        private bool isSmall;
        private float time;
        private Vector3 OldScan;
        private float modify = 1;
        private Transform MyTran;

        private void Start()
        {
            MyTran = base.transform;
            this.OldScan = this.MyTran.localScale;
        }

        public void PressOn()
        {
            if (Time.deltaTime - time < 10)
            {
                print(Time.deltaTime - time);
            }
            time = Time.deltaTime;
            this.isBig = false;
        // Resetting first keeps quick repeated presses from compounding the shrink.
        this.MyTran.localScale = OldScan;
            base.StopCoroutine("ChangeSmall");
            base.StopCoroutine("ChangeBig");
            base.StartCoroutine("ChangeSmall");
        }

        public void PressOff()
        {

            // A release with no shrink since the last restore is ignored.
            if (!this.isSmall)
            {
                return;
            }
            this.isBig = true;
            if (!this.isChange)
            {
                base.StartCoroutine("ChangeBig");
            }
        }

        private IEnumerator ChangeSmall()
        {
            this.isChange = true;
            this.isSmall = true;
            // sum tracks the shrink apart from the real scale: with the defaults, 1 > 0.95 shrinks
            // once by 0.095 to 0.905 and stops, so a (1,1,1) scale becomes (0.905,0.905,1).
            float sum = 1;
            while (true)
            {
                if (sum > this.target)
                {
                    this.MyTran.localScale -= new Vector3(this.index, this.index);
                    sum -= this.index;
                }
                else
                {
                    break;
                }
                yield return null;
            }
            this.isChange = false;
            if (this.isBig)
            {
                base.StartCoroutine("ChangeBig");
            }
        }

        private IEnumerator ChangeBig()
        {
        float sum = this.target;
            
            this.isChange = true;
            while (true)
            {
            if (sum < 1f)
            {
                this.MyTran.localScale += new Vector3(this.index, this.index);
                sum += this.index;
                }
            else
            {
                this.isChange = false;
                    // Restoring the cached scale undoes any drift left by the fixed steps.
                    this.MyTran.localScale =this.OldScan;
                    break;
            }
            yield return null;
        }
        this.isSmall = false;
            this.isChange = false;
        }
    }
