/*
 * Tracks a car's power meter from 0 to 1 and runs its two transformation states. UpdateState must
 * be called each frame with the elapsed time. A normal transformation drains the meter and ends at
 * 0, while a super transformation ignores the meter and ends after shapeshiftingDuration seconds.
 * Both starts and both ends switch move type, invincibility, UI controls and the optional dragon
 * module together, and only one state runs at a time.
 */
using UnityEngine;
using LitJson;

public class CarPowerCtr
{
	private float _startPower;
	private float _powerRecoverAddition;
	private float _power;
	private bool isShapeshifting;
	private bool isSuperShapeshifting;
	private float _superShapeshiftingTimeCount;
	private float _powerCutSpeed;
	private CarBase _selfCar;
	private GameObject _shapeshiftingEffect;
	private DragonModuleCtr _DragonCtr;
	private GameObject _shapeEndEffect;

	public CarPowerCtr(float startPower, CarBase car)
	{
		_startPower = startPower;
		_powerRecoverAddition = 1 + car.GetConfig().powerRecoverAddition;
		_selfCar = car;
		_DragonCtr = car.GetComponentInChildren<DragonModuleCtr>();
		_Init();
	}

	public float Power
	{
		get
		{
			return _power;
		}
	}

	public bool isFullPower
	{
		get
		{
			// The exact comparison works because AddPower clamps, so any overshoot lands on
			// exactly 1.
			return _power == 1 ? true : false;
		}
	}
	
	public bool IsShapeshifting
	{
		get
		{
			return isShapeshifting;
		}
	}

	public bool IsSuperShapeshifting
	{
		get
		{
			return isSuperShapeshifting;
		}
	}

	/// <summary>
	/// Loads and instantiates the effect once on first use, under the car's effect control.
	/// </summary>
	ParticleSystem shapeEffect
	{
		get
		{
			if (_shapeshiftingEffect == null)
			{
				var Effect = AssetTool.LoadByPath("Effect/animation/car/effect_lvse");
				_shapeshiftingEffect = Object.Instantiate(Effect) as GameObject;
				_shapeshiftingEffect.transform.parent = _selfCar.GetEffectControl().transform;
				_shapeshiftingEffect.transform.localPosition = Vector3.zero;
			}
			return _shapeshiftingEffect.GetComponentInChildren<ParticleSystem>();
		}
	}

	ParticleSystem shapeEndEffect
	{
		get
		{
			if (_shapeEndEffect == null)
			{
				var Effect = AssetTool.LoadByPath("Effect/animation/car/effect_zishengjibaozha");
				_shapeEndEffect = Object.Instantiate(Effect) as GameObject;
				_shapeEndEffect.transform.parent = _selfCar.GetEffectControl().transform;
				_shapeEndEffect.transform.localPosition = Vector3.zero;
			}
			return _shapeEndEffect.GetComponentInChildren<ParticleSystem>();
		}
	}

	private void _Init()
	{
		_power = _startPower;
		// With a duration of 5, the meter drains 0.2 per second, so a full meter lasts 5 seconds.
		_powerCutSpeed = 1.0f / _selfCar.GetConfig().shapeshiftingDuration;
		if(BattleFieldManager.GetInstance().MainUI != null)
			BattleFieldManager.GetInstance().MainUI.RefreshPowerPoint(_power);
	}

	public void UpdateState(float dt)
	{
		if (isShapeshifting)
		{
			AddPower(-_powerCutSpeed * dt);
		}
		if (isSuperShapeshifting)
		{
			_superShapeshiftingTimeCount -= dt;
			if (_superShapeshiftingTimeCount <= 0)
			{
				_SuperShapeshiftingStop();
			}
		}
	}

	public void AddPower(float percent)
	{
		// Gains are ignored during a normal transformation, but drains still apply; gains are
		// scaled by the recovery bonus, so with a bonus of 0.25 a gain of 0.1 becomes 0.125.
		if (isShapeshifting && percent > 0)
		{
			return;
		}
		if (percent > 0)
		{
			percent *= _powerRecoverAddition;
		}
		_power += percent;
		_power = Mathf.Clamp(_power, 0f, 1f);
		if(BattleFieldManager.GetInstance().MainUI != null)
			BattleFieldManager.GetInstance().MainUI.RefreshPowerPoint(_power);
		// Clamping makes 0 exact, so the drain from UpdateState ends the transformation on the
		// frame the meter runs out.
		if (isShapeshifting && _power == 0)
		{
			OnShapeEnd();
		}
	}

	public void Shapeshifting(bool super)
	{
		// Calls made while either state is active are dropped, which keeps the two states apart.
		if (isShapeshifting || isSuperShapeshifting)
		{
			return;
		}
		BattleFieldManager.GetInstance().MainUI.changeOperationState(false);
		shapeEffect.Play();
		_selfCar.ChangeMoveType(false);
		_selfCar.SetInvincible(true);
		GameData.GetInstance().TaskData.Changes++;
		if (super)
		{
			_SuperShapeshifting();
		}
		else
		{
			// The drain that ends the transformation runs with or without a DragonModuleCtr.
			isShapeshifting = true;
			_OpenDargonShifting(true);
		}
	}
	
	private void OnShapeEnd()
	{
		isShapeshifting = false;
		shapeEndEffect.Play ();
		_selfCar.ChangeMoveType(true);
		_selfCar.SetInvincible(false);
		_OpenDargonShifting(false);
		BattleFieldManager.GetInstance().MainUI.changeOperationState(true);
		_selfCar.GetMoveControl().AddForceByFinal();
		//新手引导第二次加力
		if (DataManager.GetInstance().SceneID == 202)
		{
			GameManager.GetInstance().GetPersonal(17,(key)=>{
				if(key==2){
					GuideManager.GetInstance().BeginGuide(19);
				}
			});
		}
	}

	private void _OpenDargonShifting(bool b)
	{
		if (_DragonCtr == null)
		{
			return;
		}
		if (b) {
			_DragonCtr.shapeshifting ();
		}
		else
			_DragonCtr.Stop();
	}
	private void _SuperShapeshifting()
	{
		// Likewise, the timer that ends the super state runs with or without a dragon module.
		isSuperShapeshifting = true;
		_superShapeshiftingTimeCount = _selfCar.GetConfig().shapeshiftingDuration;
		if (_DragonCtr == null)
		{
			return;
		}
		_DragonCtr.superShapeshifting();
	}
	
	private void _SuperShapeshiftingStop()
	{
		isSuperShapeshifting = false;
		shapeEndEffect.Play ();
		_selfCar.ChangeMoveType(true);
		_selfCar.SetInvincible(false);
		BattleFieldManager.GetInstance().MainUI.changeOperationState(true);
		if (_DragonCtr != null)
		{
			_DragonCtr.superStop();
		}
		_selfCar.GetMoveControl ().AddForceByFinal ();
	}

	//游戏结束时还在变身状态
	public void StopAllShapeshiftingForce()
	{
		// Only one branch can apply, since Shapeshifting never starts both states.
		if (isShapeshifting)
		{
			OnShapeEnd();
		}
		else if (isSuperShapeshifting)
		{
			_SuperShapeshiftingStop();
		}
	}
}
