/*
 * Drives a four-wheel physics car built on Unity wheel colliders. Start turns equipment indices
 * into body mass, suspension, rear drive multiplier and tire friction fields. For the player these
 * indices come from MainScript.Equipamentos; other cars keep the values already on their public
 * fields. FixedUpdate reads throttle and steering from the keyboard axes or from inputacell and
 * inputsterring. It then sets brakes, engine sound, drive torque and steering on w1 to w4, and
 * calls SetWeel on each wheel to push the stored friction and suspension values into its collider.
 * Drive and steering only apply while Active is set, which StartEngine and ShutdownEngine toggle.
 */
using UnityEngine;

public class Car : MonoBehaviour
{

    /// <summary>
    /// w1 and w2 are steered and use frontbreak and the front settings. w3 and w4 use rearbreak and
    /// the rear settings, and their rpm drives the engine sound and torque curve.
    /// </summary>
    public WheelCollider w1,  w2,  w3,  w4;

    private float spin1,   spin2,   spin3,   spin4;
    public Animation volantinho;
    /// <summary>
    /// velocity is overwritten every physics step with the body's speed and scales both downforce
    /// and progressive steering.
    /// </summary>
    public float RPM = 10f,   velocity;
    /// <summary>
    /// Scales a downward force that grows with speed.
    /// </summary>
    public  float Aerofolio;
    public bool player;
    public bool progressiveweel;
    public float progressivecurve;
    public bool ABS;
    /// <summary>
    /// Drive inputs for non-player cars, and for the player when wayfolow is set; inputsterring
    /// also feeds steering assist.
    /// </summary>
    public float inputacell,   inputsterring;
    /// <summary>
    /// Maps rear wheel rpm divided by 100 to a torque factor.
    /// </summary>
    public AnimationCurve osr;
    public AudioSource peel;
    public AudioListener mic;
    public bool ABSLight;
    /// <summary>
    /// ffmotor and rrmotor multiply the curve torque on the front and rear wheels; Start replaces
    /// rrmotor when motor is 1 to 4.
    /// </summary>
    public float ffmotor = 1f,   rrmotor = 1f,   motorinertia = 1f;

    public float  ABSCoeficient = 10f;
    /// <summary>
    /// Applied as the body's local center of mass at the end of Start; the default sits low and
    /// toward the rear.
    /// </summary>
    public Vector3 CenterofGravity = new Vector3(0f,  -3f,  -3f);
    public bool assitenciawheel;

    public bool wayfolow;//follow

    public float frontbreak = 300f,   rearbreak = 300f, motorTone = 90f;
    private float time,   sterring;

    /// <summary>
    /// Front tire curve values. SetWeel divides extremumValuef by a slip factor before applying it
    /// to the sideways curve.
    /// </summary>
    private float extremumSlipf = 0.1f;
    private float extremumValuef = 2000f;
    private float asymptoteSlipf = 800f;
    private float asymptoteValuef = 100f;
    private float stiffnessf = 1f;  
        
    /// <summary>
    /// Rear tire curve values, used the same way for w3 and w4.
    /// </summary>
    private float extremumSlipr = 0.1f;
    private float extremumValuer = 1000f;
    private float asymptoteSlipr = 100f;
    private float asymptoteValuer = 100f;
    private float stiffnessr = 1f;

    /// <summary>
    /// Per-axle suspension values, overwritten by suspF and suspR in Start.
    /// </summary>
    private float springf = 1000.0f;
    private float damperf = 1000.0f;
    private float targetpositionf = -0.5f;
    private float springr = 1000.0f;
    private float damperr = 1000.0f;
    private float targetpositionr = -0.5f;
    public int Chassi ;
    public int roda;
    public int pneuF ;
    public int pneuR ;
    public int suspF;
    public int suspR;
    public int motor;
    public int nitro ;
    /// <summary>
    /// Race position taken from OficialTimer, used to add handicap torque.
    /// </summary>
    public int position;
    public bool nitrostart;
    /// <summary>
    /// Nitrotime counts down the nitro boost; rpmdarodaR holds the faster rear wheel rpm, capped at
    /// 500.
    /// </summary>
    private float Nitrotime,   temporev,   rpmdarodaR;
    /// <summary>
    /// Gates drive and steering; while false the car is held with brakes.
    /// </summary>
    public  bool Active;
    OficialTimer times;

    /// <summary>
    /// Runs once. Each switch leaves its fields unchanged when the index matches none of its cases,
    /// e.g. Chassi 0 keeps the prefab mass.
    /// </summary>
    void Start()
    {
        print(rigidbody.mass);
        if(player)
        {
            Chassi  =  MainScript.Equipamentos[1];
            
            pneuF =  MainScript.Equipamentos[3];
            pneuR =  MainScript.Equipamentos[4];
            suspF =   MainScript.Equipamentos[5];
            suspR =  MainScript.Equipamentos[6];
            nitro = MainScript.Equipamentos[7];
            motor  =  MainScript.Equipamentos[8];
        }
        // Higher chassis tiers are lighter: tier 1 gives 300, tier 4 gives 250.
        switch(Chassi)
        {
        case 1:
                rigidbody.mass = 300;
            break;
        case 2:
                rigidbody.mass = 290;
            break;
        case 3:
                rigidbody.mass = 260;
            break;
        case 4:
                rigidbody.mass = 250;
            break;

        }

        // Front tiers raise damping from 700 to 1000 and move the target position from -0.45 to
        // -0.5.
        switch (suspF)
        {
            case 1:
                springf = 1000.0f;
                damperf = 700.0f;
                targetpositionf = -0.45f;
                break;
            case 2:
                springf = 1000.0f;
                damperf = 800.0f;
                targetpositionf = -0.46f;
                break;
            case 3:
                springf = 1000.0f;
                damperf = 900.0f;
                targetpositionf = -0.48f;
                break;

            case 4:
                springf = 1000.0f;
                damperf = 1000.0f;
                targetpositionf = -0.5f;
                break;

        }

        // Rear tiers raise damping from 700 to 1000 and move the target position from 0.3 to 0.0.
        switch (suspR)
        {
            case 1:
                springr = 1000.0f;
                damperr = 700.0f;
                targetpositionr = 0.3f;
                break;
            case 2:
                springr = 1000.0f;
                damperr = 800.0f;
                targetpositionr = 0.2f;
                break;
            case 3:
                springr = 1000.0f;
                damperr = 900.0f;
                targetpositionr = 0.1f;
                break;

            case 4:
                springr = 1000.0f;
                damperr = 1000.0f;
                targetpositionr = 0.0f;
                break;
        }
        

            // Motor tier sets the rear torque multiplier; e.g. tier 2 gives 110, so a curve value
            // of 0.5 at full throttle yields 55 on each rear wheel.
            switch(motor)
            {
            case 1:
                    rrmotor  = 105;
                break;
            case 2:
                    rrmotor = 110;
                break;
            case 3:
                    rrmotor = 120;
                break;
            case 4:
                    rrmotor = 150;
                break;
        }

            // Front tire tiers 0 to 4; tiers 3 and 4 move the friction peak to slip 1 and raise
            // its value to 1000.
            switch (pneuF)
            {
                case 0 :
                    extremumSlipf = 0.1f;
                    extremumValuef = 800f;
                    asymptoteSlipf = 100f;
                    asymptoteValuef = 100f;
                    stiffnessf = 1f;
                    break;
                case 1 :
                    extremumSlipf = 0.1f;
                    extremumValuef = 800f;
                    asymptoteSlipf = 200f;
                    asymptoteValuef = 100f;
                    stiffnessf = 1f;
                    break;
                case 2 :
                    extremumSlipf = 0.1f;
                    extremumValuef = 900f;
                    asymptoteSlipf = 200f;
                    asymptoteValuef = 200f;
                    stiffnessf = 1f;
                    break;
                case 3 :
                    extremumSlipf = 1f;
                    extremumValuef = 1000f;
                    asymptoteSlipf = 100f;
                    asymptoteValuef = 200f;
                    stiffnessf = 1f;
                    break;
                case 4 :
                    extremumSlipf = 1f;
                    extremumValuef = 1000f;
                    asymptoteSlipf = 300f;
                    asymptoteValuef = 100f;
                    stiffnessf = 1f;
                    break;
            }

            switch (pneuR)
            {
                case 0:
                    extremumSlipr = 0.1f;
                    extremumValuer = 800f;
                    asymptoteSlipr = 100f;
                    asymptoteValuer = 100f;
                    stiffnessr = 1f;
                    break;
                case 1:
                    extremumSlipr = 0.1f;
                    extremumValuer = 800f;
                    asymptoteSlipr = 200f;
                    asymptoteValuer = 100f;
                    stiffnessf = 1f;
                    break;
                case 2:
                    extremumSlipr = 0.1f;
                    extremumValuer = 900f;
                    asymptoteSlipr = 210f;
                    asymptoteValuer = 200f;
                    stiffnessf = 1f;
                    break;
                case 3:
                    extremumSlipr = 1f;
                    extremumValuer = 1000f;
                    asymptoteSlipr = 100f;
                    asymptoteValuer = 200f;
                    stiffnessf = 1f;
                    break;
                case 4:
                    extremumSlipr = 1f;
                    extremumValuer = 1000f;
                    asymptoteSlipr = 300f;
                    asymptoteValuer = 100f;
                    stiffnessf = 1f;
                    break;
            }
            rigidbody.centerOfMass = CenterofGravity;
        // Looks the timer up by name. It may be null, and FixedUpdate checks for that before
        // reading position.
        times =(OficialTimer) gameObject.GetComponent("OficialTimer");
           
    }
    void FixedUpdate()
    {
        // Position is refreshed only while a handicap is active, since it only feeds the handicap
        // torque.
        if(times && MainScript.handcap > 0)
        {
            position = times.position;
        }
        ABSLight= false;
        // A steering input of ±1 maps to ±30 degrees on the front wheels.
        float maxsterring = 30;
        velocity = rigidbody.velocity.magnitude;
        float aceleration = 0;
        if (player)
        {
            aceleration = Input.GetAxis("Vertical");
            // Lets a player car be driven by inputacell and inputsterring instead of the keyboard.
            if (wayfolow)
            {   aceleration = inputacell;
                sterring = inputsterring;
            }
            else
           if(progressiveweel)
           {
                float rt = Input.GetAxis("Horizontal");

                // The blend rate is divided by speed, so the wheel turns more slowly the faster
                // the car goes. With a 0.02 s step, progressivecurve 50 and speed 10, steering
                // moves 10% of the way to the input each step. At speed 0 the rate is infinite and
                // Mathf.Lerp clamps it, so steering jumps straight to the input. On release,
                // steering returns 20% toward centre per 0.02 s step.
                if(rt!=0)
               sterring =  Mathf.Lerp(sterring, rt, Time.fixedDeltaTime * progressivecurve / velocity);
                else
                    sterring = Mathf.Lerp(sterring, 0, Time.fixedDeltaTime * 10f);

                // Assist replaces the blended value with inputsterring plus half the keyboard
                // input.
                if (assitenciawheel)
                {
                    sterring = inputsterring + (rt / 2f);
                }
           }
           else
            sterring = Input.GetAxis("Horizontal");
        }
        else
        {
            aceleration = inputacell;
            sterring =inputsterring ; 
        }

        // Brake torque persists on the colliders, so it is cleared every step before this step's
        // braking is decided.
        w1.brakeTorque = 0f;
        w2.brakeTorque = 0f;
        w3.brakeTorque = 0f;
        w4.brakeTorque = 0f;

        if (aceleration ==0)
        {
            w1.brakeTorque = 10f;
            w2.brakeTorque = 10f;
            w3.brakeTorque = 10f;
            w4.brakeTorque = 10f;
        }
        // Negative throttle brakes, in proportion to how far it goes below zero. With ABS, a
        // wheel is only braked while its rpm is above ABSCoeficient.
        if (aceleration <0)
        {
            if (ABS)
            {
                // ABSLight turns on as soon as any wheel is braked under ABS.
                if (w1.rpm > ABSCoeficient)
                {
                    ABSLight = true;
                    w1.brakeTorque = frontbreak * -aceleration;
                }
                
                if (w2.rpm > ABSCoeficient)
                {
                    ABSLight = true;
                    w2.brakeTorque = frontbreak * -aceleration;
                }
                if (w3.rpm > ABSCoeficient)
                {
                    ABSLight = true;
                    w3.brakeTorque = rearbreak * -aceleration;
                }
                if (w4.rpm > ABSCoeficient)
                {
                    ABSLight = true;
                    w4.brakeTorque = rearbreak * -aceleration;
                }
            }
            else
            {
                // E.g. throttle -0.5 with the default 300 gives 150 on each front wheel.
                w1.brakeTorque = frontbreak * -aceleration;
                w2.brakeTorque = frontbreak * -aceleration;
                w3.brakeTorque = rearbreak * -aceleration;
                w4.brakeTorque = rearbreak * -aceleration;
            }
        }

        // The sound is started on any step where it is found stopped.
        if (audio)
            if (!audio.isPlaying)
            audio.Play();
        // Engine sound follows the faster rear wheel, capped at 500 rpm. With motorTone 90 the
        // pitch tops out near 5.6, and the volume is that rpm divided by 100.
        rpmdarodaR = Mathf.Max(w3.rpm, w4.rpm);
        if(rpmdarodaR>500)
            rpmdarodaR =500;
        if(audio)
        audio.pitch = rpmdarodaR / motorTone;
        if(audio)
        audio.volume = rpmdarodaR / 100;

        // The curve is sampled at rear rpm over 100, at most 5 within the cap, then multiplied by
        // throttle; negative throttle therefore also gives negative torque while braking.
        float QCurve = osr.Evaluate(rpmdarodaR / 100) * aceleration;

        if (Active )
        {
            // Pushes along the car's local down axis in proportion to speed: speed 20 with
            // Aerofolio 5 gives a force of 100.
            rigidbody.AddRelativeForce(new Vector3(0,  -velocity, 0) * Aerofolio);
            #region boost
            // Handicap adds the same torque to all four wheels whether or not throttle is pressed,
            // and the bonus grows the further back the car is. Position 3 with handcap 50 adds
            // 100, while position 1 adds nothing.
            if (MainScript.handcap > 0)
            {
                w3.motorTorque = QCurve * rrmotor + (position - 1) * MainScript.handcap;
                w4.motorTorque = QCurve * rrmotor + (position - 1) * MainScript.handcap;
                w1.motorTorque = QCurve * ffmotor + (position - 1) * MainScript.handcap;
                w2.motorTorque = QCurve * ffmotor + (position - 1) * MainScript.handcap;
            }
            else
            
            {
                w3.motorTorque  = QCurve * rrmotor  ;
                w4.motorTorque   = QCurve * rrmotor ;
                w1.motorTorque   = QCurve * ffmotor ;
                w2.motorTorque   = QCurve * ffmotor ;
            }
            #endregion
            w1.steerAngle = maxsterring * sterring;
            w2.steerAngle = maxsterring * sterring;
        }
        else
        {
            // An inactive car gets no drive, straight front wheels and a brake of 100 on every
            // wheel, overriding the throttle braking above.
            w3.motorTorque = 0;
            w4.motorTorque = 0;
            w1.motorTorque = 0;
            w2.motorTorque = 0;
            w1.steerAngle = 0;
            w2.steerAngle = 0;
            w1.brakeTorque = 100f;
            w2.brakeTorque = 100f;
            w3.brakeTorque = 100f;
            w4.brakeTorque = 100f;
        }

        float fyf = 0;float fyr = 0;
        float fxf = 0;float fxr = 0;

        // Rear wheels take the rear tire and suspension settings, front wheels the front ones.
        SetWeel(w3, ref fyr,false);
        SetWeel(w4,ref fxr,false);


        SetWeel(w1, ref fxf, true);
        SetWeel(w2, ref fyf, true);

        // Starting nitro costs 10 units and needs at least 10 left and the previous boost below 1.
        // Nitrotime then falls by 3 per second, so a boost lasts about 3.3 seconds.
        if (nitrostart && nitro >= 10 && Nitrotime <1)
        {
            nitrostart = false;
            nitro -= 10;
            Nitrotime = 10f;
        }
        if(Nitrotime >0)
        {
        Nitrotime -= Time.fixedDeltaTime*3;
    }
        // For the player only, drag drops to 0.25 while a collider tagged Car lies within 100
        // units straight ahead. With no hit and no nitro it returns to 0.3. If the ray hits
        // anything else, or nitro runs with nothing ahead, drag keeps its last value.
        if (player)
        {
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            RaycastHit hit;
            if (Physics.Raycast(transform.position, fwd, out hit, 100) || Nitrotime >0)
            {



                                if ( hit.collider && hit.collider.tag.Equals("Car"))
                                {
                                    Debug.DrawLine(transform.position, hit.point);
                                    rigidbody.drag = 0.25f;

                                }

            }
            else
            {
                rigidbody.drag = 0.3f;
            }
        }
    }

   
    /// <summary>
    /// Rebuilds one wheel's friction and suspension from its current ground contact. While the
    /// wheel is airborne it only silences peel.
    /// </summary>
    void SetWeel(WheelCollider w,ref float FX,bool f)
    {
                WheelHit W;
        WheelFrictionCurve W2;
        W2 = new WheelFrictionCurve();
        if (w.GetGroundHit(out W))
        {
        // Slip is scaled down and floored at 1, so tempTotal is at least 2 and peak sideways grip
        // is at least halved. E.g. sidewaysSlip 30 gives sliplat 3 and a total of 4, so a peak of
        // 1000 becomes 250.
        float roadSpeed = Mathf.Abs(W.forwardSlip/ 100);
        float sliplat = Mathf.Abs(W.sidewaysSlip/10);

            if (sliplat <1)
                sliplat = 1;
            if ( roadSpeed < 1) roadSpeed = 1;
            float tempTotal = roadSpeed + sliplat;

            JointSpring suspsp =new	JointSpring();

            W2.extremumSlip = 1.0f;
            W2.extremumValue = 1000;
            W2.asymptoteSlip = 800f;
            W2.asymptoteValue = 100;
            W2.stiffness = 1f;

            // WheelFrictionCurve is a struct, so forward friction keeps these fixed values and the
            // edits below only affect the sideways curve.
            w.forwardFriction = W2;
            if (f)
            {
                W2.extremumSlip = extremumSlipf;
                W2.extremumValue = extremumValuef / tempTotal;
                W2.asymptoteSlip = asymptoteSlipf;
                W2.asymptoteValue = asymptoteValuef;
                W2.stiffness = stiffnessr;
                

                suspsp.damper = damperf;
                suspsp.targetPosition = targetpositionf;
                suspsp.spring = springf;
            }

            else
            {
                suspsp.damper = damperr;
                suspsp.targetPosition = targetpositionr;
                suspsp.spring = springr;

                W2.extremumSlip = extremumSlipr;
                W2.extremumValue = extremumValuer / tempTotal;
                W2.asymptoteSlip = asymptoteSlipr;
                W2.asymptoteValue = asymptoteValuer;
                W2.stiffness = stiffnessr;
              }

          

            w.sidewaysFriction = W2;

            w.suspensionSpring = suspsp;
            // peel is shared by all four calls, so the last wheel checked in a step decides its
            // pitch; its volume is not restored here after going to 0.
            peel.pitch = 1;
        }
        else
        {
            peel.volume = 0;
            peel.pitch = 0;

        }

       
    }
    /// <summary>
    /// StartEngine and ShutdownEngine only flip Active; FixedUpdate applies the change on its next
    /// step.
    /// </summary>
    public void StartEngine()
    {
        Active = true;
       
    }

    public void ShutdownEngine()
    {
        Active= false;
    }
}
