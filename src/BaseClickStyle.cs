/*
 * Interface of two parameterless calls, PressOn and PressOff, that implementers supply.
 */
using UnityEngine;
using DG.Tweening;



public interface BaseClickStyle
{
    void PressOn();
    void PressOff();
}
