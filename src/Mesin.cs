/*
 * Drives the vehicle through the motor of its first WheelJoint2D. Update copies the gas and brake
 * inputs from GameManager while the run is active, and FixedUpdate turns them into motor speed and
 * sets the engine sound pitch from the joint speed. At start, the rigidbody's centre of mass is
 * moved to a marker transform. Gas ramps the motor toward maxSpeed, brake locks the wheel at speed
 * 0, and a run that is over or finished also locks it.
 */
using UnityEngine;

public class Mesin : MonoBehaviour {

    [SerializeField]
    private Transform centerOfMass;

    private Rigidbody2D rg2D;
    private WheelJoint2D[] engine;
    private JointMotor2D motorJoin;

    public float maxSpeed;
    public float acceleration = -500f;

    private bool isGas;
    private bool isBreak;

    private AudioSource[] Sounds;

    private const float lowPitch = 0.5f;
    private const float highPitch = 5;
    private const float facktor = 0.001f;

	// Use this for initialization
	void Start () {
        Inisialisasi();
        ConnectMotor();

	}

    private void Update() {
        EngineController();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Engine();
        EngineSound();
    }

    private void ConnectMotor() {
        // JointMotor2D is a struct, so motorJoin is a copy; each change must be written back
        // through engine[0].motor to take effect.
        motorJoin = engine[0].motor;
    }

    //Mesin Controller
    private void Engine() {

        //Gas Bensin
        if (isGas)
        {

            // Speed moves toward negative values: while above maxSpeed it adds acceleration each
            // step, for example 0 to -10 to -20 with the default -500 and a 0.02 s step, and it is
            // pinned to maxSpeed once at or below it.
            if (motorJoin.motorSpeed > maxSpeed)
            {
                motorJoin.motorSpeed += acceleration * Time.deltaTime;
            }
            else
            {
                motorJoin.motorSpeed = maxSpeed;
            }

            engine[0].useMotor = true;
            engine[0].motor = motorJoin;

        }


        //Break, ban akan di kunci
        else if (isBreak)
        {
            engine[0].useMotor = true;
            motorJoin.motorSpeed = 0;
            engine[0].motor = motorJoin;

        }
        else if(GlobalValues.inc.IsGameover() || GlobalValues.inc.IsFinish()) {
            engine[0].useMotor = true;
            motorJoin.motorSpeed = 0;
            engine[0].motor = motorJoin;
            Debug.Log("Engine Stop!");
        }

        else 
        {
            // Coasting turns the motor off so the wheel spins freely; the stored speed is zeroed
            // so the next gas press starts its ramp from 0.
            motorJoin.motorSpeed = 0;
            engine[0].useMotor = false;

        }
    }

    private void EngineSound() {

        if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish()) {

            // The mute check uses the pitch set on the previous physics step.
            if (Sounds[1].pitch < 0.6f)
            {
                Sounds[1].mute = true;
            }
            else
            {
                Sounds[1].mute = false;

            }


            float speed = Mathf.Abs(engine[0].jointSpeed);
            // Example: a joint speed of 1000 gives 1000 × 0.001 × 2 = 2, within the 0.5 to 5
            // clamp; below 300 the pitch is under 0.6, which mutes the sound on the next step.
            float pitch = Mathf.Abs(speed * facktor * 2);

            Sounds[1].pitch = Mathf.Clamp(pitch, lowPitch, highPitch);

        } else {
           Sounds[1].mute = true;
        }
 
    }

    //Sistem Controller
    private void EngineController() {

        if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish())
        {

            isGas = GameManager.inc.gas;
            isBreak = GameManager.inc.breake;
        }
        else
        {
            isGas = false;
            isBreak = false;
        }
    }

    //Mesin Inisialisasi
    public void Inisialisasi()
    {
        rg2D = GetComponent<Rigidbody2D>();
        rg2D.centerOfMass = centerOfMass.localPosition;
        engine = GetComponents<WheelJoint2D>();
        Sounds = GetComponents<AudioSource>();
        isGas = false;
        isBreak = false;
    }

}
