/*
 * Applies a timed effect to a car. Init turns on invincibility or adds speed levels at once, and a
 * coroutine reverses that same effect after Duration seconds and destroys this object. Other types
 * only get the timer and the destroy.
 */
using UnityEngine;
using System.Collections;

public class BuffControl : MonoBehaviour {
    float AdditionValue;
    CarBase SelfCar;
    DefineEnum.AdditionTypeOfCar AdditionType;

    public void Init(CarBase car, DefineEnum.AdditionTypeOfCar type, float value, float Duration){
        AdditionValue = value;
        SelfCar = car;
        AdditionType = type;

        StartCoroutine(StartTime(Duration));

        switch(type) {
            case DefineEnum.AdditionTypeOfCar.Invincible: {
                    SelfCar.SetInvincible(true);
                    break;
                }
            case DefineEnum.AdditionTypeOfCar.SpeedUpLevel: {
                    // The value is cast to int, so 2.7 adds 2 levels, and the undo subtracts the
                    // same 2.
                    SelfCar.GetMoveControl().SpeedUpForBuff((int)AdditionValue);
                    break;
                }
        }
    }

    IEnumerator StartTime(float Duration) {
        yield return new WaitForSeconds(Duration);
        _ToComplete();
    }

    void _ToComplete() {
        switch (AdditionType) {
            case DefineEnum.AdditionTypeOfCar.Invincible: {
                    SelfCar.SetInvincible(false);
                    break;
                }
            case DefineEnum.AdditionTypeOfCar.SpeedUpLevel: {
                    SelfCar.GetMoveControl().SpeedUpForBuff(-(int)AdditionValue);
                    break;
                }
        }
        // This removes the whole object this component sits on.
        Destroy(gameObject);
    }
}
