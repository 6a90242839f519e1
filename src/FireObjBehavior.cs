using UnityEngine;
using System.Collections;

public class FireObjBehavior : MonoBehaviour {
	//是否返回
	public bool isReturn;
	/// <summary>
	/// beginCathTime gates the timer; it and canMove are cleared together when a leg's time runs
	/// out.
	/// </summary>
	private bool beginCathTime = true;
	private bool canMove = true;
	//加速度
	public float Acceleration = 0.1f; 
	//停止的时间(s)
	public int KeepStopTime = 2; 
	//飞出时间
	public int InFlyTime = 10; 
	//返回时间
	public int OutFlyTime = 10; 
	//初始飞出速度
	public float InitialSpeed = 0.1f;
	//初始角度
	public float InitialAngle = 10; 
	//返回飞出速度
	public float InitialReturnSpeed = 0.1f;
	//返回飞出角度
	public float InitialReturnAngle = 10; 

	private Transform tr;
	//是否结束，返回
	private bool outing;
	//累加的加速速度
	private float cathAcceleration;      
	//累加时间 
	private float  cathTime;
	//飞行时间
	private float flytime;               

	//返回动画
	public string ReturnAni;

	// Use this for initialization
	void Start () {
		tr = transform;
	 }
	
	// Update is called once per frame
	void Update () {

		if (beginCathTime)
						cathTime += Time.deltaTime;

		// When the accumulated time reaches the current leg's length, movement stops and the timer
		// resets; without isReturn, or once the return leg is done, it stays stopped.
		if (cathTime >= flytime) {
						canMove = false; 
			cathTime = 0;
			beginCathTime = false;
			if(!isReturn) return;
			// After the return leg finishes, outing keeps the object stopped for good.
			if(outing) return;
						if(ReturnAni!=string.Empty)
							StartCoroutine(KeepStopAndPlayAni());
						else
							StartCoroutine(KeepStop());
				}

				if (canMove) {
			// Speed grows linearly: with Acceleration 0.1, two seconds of moving adds 0.2 to
			// InitialSpeed.
			cathAcceleration = Time.deltaTime * Acceleration + cathAcceleration;
			// Rotating while translating along local right curves the path by InitialAngle degrees
			// per second.
			tr.Rotate(Vector3.forward * Time.deltaTime * InitialAngle); 
						tr.Translate (Vector3.right * Time.deltaTime * (InitialSpeed + cathAcceleration));
				}

	}

	public void BeginMove()
	{
		 beginCathTime = true;
		flytime = InFlyTime;
		cathTime = 0;
	}

	/// <summary>
	/// After the pause, swaps in the return speed, angle and duration, and lets WaitAniTime resume
	/// movement.
	/// </summary>
	IEnumerator KeepStopAndPlayAni()
	{
		yield return new WaitForSeconds(KeepStopTime);
		InitialAngle = InitialReturnAngle;
		InitialSpeed = InitialReturnSpeed;
		flytime = OutFlyTime;
		StartCoroutine(WaitAniTime());
		outing = true;
	}

	IEnumerator KeepStop()
	{
		yield return new WaitForSeconds(KeepStopTime);
		InitialAngle = InitialReturnAngle;
		InitialSpeed = InitialReturnSpeed;
		flytime = OutFlyTime;
		canMove = true;
		beginCathTime = true;
		outing = true;
	}

	IEnumerator WaitAniTime()
	{
		animation.wrapMode = WrapMode.Once;
		animation.Play(ReturnAni);
		// Movement stays stopped for the clip's full length.
		yield return new WaitForSeconds(animation[ReturnAni].length);
		canMove = true;
		beginCathTime = true;
	}
}
