/*
 * Drives one race car, player or rival, through rigidbody forces, and keeps its race timers and
 * ranking. Start picks equipment tiers: fixed for the player, random and difficulty-based for
 * rivals. It turns them into mass, force divisor and tire grip, then builds the wheel models
 * through CriarRodas. FixedUpdate pushes the car from two driven wheel colliders and cuts power
 * after a long airborne spell. Update handles the shadow, sounds, wheel spin and timers. Start
 * reads player and Waypoint only once, so both must be set before it runs.
 */
using System;
using UnityEngine;

public class acelera_newcar : MonoBehaviour, IComparable
{
    public WheelCollider[] ColiderRodas;
    public float motore;
    public bool player;
    public bool energized = true;
    /// <summary>
    /// Fixed steps left before power is lost while neither driven wheel collider touches the
    /// ground. It is reset to 10 whenever one does.
    /// </summary>
    private int count = 10;
    public Vector3 centrodemassa;
    public float playeracell;
    public GameObject[] Rodas;
    public AudioSource motor;
    public AudioSource peel;
    public float motordiv = 2f;
    public GameObject Waypoint;
    private Quaternion oldrotation;
    public float downforce = 1f;
    public bool onlinemode;
    public float reduzir;
    public float tempoparado;
    public int waypassed;
    public int voltas;
    public float tempototal;
    public float tempoatual;
    public float tempobest;
    public float adapt;
    public bool troca;
    public int posicao;
    public bool active;
    public bool finished;
    /// <summary>
    /// Divides speed in the rival engine formula. Start resets it to 9, and it shrinks while the
    /// car is unpowered.
    /// </summary>
    public float iaerrorfix = 9f;
    public float Handcap;
    public WayFolow thiswayfolow;
    public float distancia;
    public int Wayspassed;
    public int Wayspassedlap;
    public bool Lapcomplete;
    public float velocity;
    public int Chassi;
    public int roda;
    public int pneuF;
    public int pneuR;
    public int suspF;
    public int suspR;
    public int motored;
    public int nitro;
    public float MagnetForce;
    public GameObject sombra;
    private GameObject sombrafilho;
    public Vector3 AjustedaSombra;
    public bool sombradef1;
    public bool demo;
    /// <summary>
    /// Drag used while a driven wheel is grounded. It is captured in Start before FixedUpdate
    /// starts overwriting the rigidbody's drag.
    /// </summary>
    private float tempdrag;
    /// <summary>
    /// Position from the last fixed step with power, used afterwards to detect a long fall.
    /// </summary>
    private Vector3 lastPos;
    public AudioListener audiol;
    /// <summary>
    /// Sideways friction stiffness that CriarRodas copies into every wheel collider.
    /// </summary>
    private float stiffnessr = 1f;

    /// <summary>
    /// Sets active, which gates the timers, sounds and driving forces.
    /// </summary>
    private bool StartEngine()
    {
        this.active = true;
        return this.active;
    }

    // Use this for initialization
    private void Start()
    {
        // Overrides any inspector value, so every car starts from the same divisor.
        iaerrorfix = 9f;

        // Must be read here, before FixedUpdate replaces the drag with 0.01 or tempdrag.
        tempdrag = this.GetComponent<Rigidbody>().drag;
        if (this.player)
        {
            this.Chassi = 3;
            this.pneuR = 3;
            this.motored = 3;
        }
        else
        {
            // Higher difficulty lowers rival drag and raises downforce. At dificuldade 2, drag
            // drops by 0.1 and downforce grows by 4.
            this.tempdrag -= MainScript.dificuldade / 20f;
            this.downforce += MainScript.dificuldade * 2;
            // Integer Random.Range excludes its upper bound. With Equipamentos[1] at 3 and
            // dificuldade at 1, Chassi falls in 0..3, and the tire roll gets one extra step.
            this.Chassi = UnityEngine.Random.Range(0, MainScript.Equipamentos[1] + MainScript.dificuldade);
            this.pneuR = UnityEngine.Random.Range(0, MainScript.Equipamentos[4] + MainScript.dificuldade + 1);
            this.motored = UnityEngine.Random.Range(0, MainScript.Equipamentos[8]);
            // Clamped to 5 because the tables below only have cases 0 to 5.
            if (this.Chassi > 5)
            {
                this.Chassi = 5;
            }
            if (this.pneuR > 5)
            {
                this.pneuR = 5;
            }
            if (this.motored > 5)
            {
                this.motored = 5;
            }
        }
        // Demo cars get tier 3 tires whatever was rolled above.
        if (this.demo)
        {
            this.pneuR = 3;
        }
        // A higher chassis tier gives a lighter body, from 21 at tier 0 down to 18.3 at tier 5.
        switch (this.Chassi)
        {
            case 0:
                this.GetComponent<Rigidbody>().mass = 21f;
                break;

            case 1:
                this.GetComponent<Rigidbody>().mass = 20f;
                break;

            case 2:
                this.GetComponent<Rigidbody>().mass = 19.5f;
                break;

            case 3:
                this.GetComponent<Rigidbody>().mass = 19f;
                break;

            case 4:
                this.GetComponent<Rigidbody>().mass = 18.5f;
                break;

            case 5:
                this.GetComponent<Rigidbody>().mass = 18.3f;
                break;
        }
        // A lower divisor means more push. With motore at 1000, tier 0 gives 200 per grounded
        // driven wheel and tier 5 about 385.
        switch (this.motored)
        {
            case 0:
                this.motordiv = 5f;
                break;

            case 1:
                this.motordiv = 4.5f;
                break;

            case 2:
                this.motordiv = 4f;
                break;

            case 3:
                this.motordiv = 3.5f;
                break;

            case 4:
                this.motordiv = 3f;
                break;
            
            case 5:
                this.motordiv = 2.6f;
                break;
        }
        // A higher tire tier gives more sideways grip. stiffnessr has to be set here, before
        // CriarRodas copies it into the colliders.
        switch (this.pneuR)
        {
            case 0:
                this.stiffnessr = 0.07f;
                break;

            case 1:
                this.stiffnessr = 0.12f;
                break;

            case 2:
                this.stiffnessr = 0.18f;
                break;

            case 3:
                this.stiffnessr = 0.25f;
                break;

            case 4:
                this.stiffnessr = 0.38f;
                break;

            case 5:
                this.stiffnessr = 0.4f;
                break;
        }
        // Copied only here, so a waypoint set through SetWay after Start never reaches the
        // follower.
        if (this.Waypoint)
        {
            this.thiswayfolow.WayPoint = this.Waypoint;
        }
        this.GetComponent<Rigidbody>().centerOfMass = this.centrodemassa;
        this.CriarRodas(this.pneuR);

        GameObject original;
        if (this.sombradef1)
        {
            original = Resources.Load("Sombra_F1") as GameObject;
        }
        else
        {
            original = Resources.Load("Sombra") as GameObject;
        }
        // The shadow is a separate object, not parented to the car, so Update repositions it every
        // frame. Its child takes the AjustedaSombra scale.
        this.sombra = Instantiate(original, this.transform.position + new Vector3(0f, -1.7f, 0f), this.transform.rotation) as GameObject;
        this.sombrafilho = this.sombra.transform.GetChild(0).gameObject;
        this.sombrafilho.transform.localScale = this.AjustedaSombra;

        // Only the player's car enables its audio listener.
        if (this.player)
        {
            this.audiol.enabled = true;
        }
        this.motor.volume = 0;
        this.peel.volume = 0;
    }

    private void Update()
    {
        // Casts a ray straight down from the car and lays the shadow 0.1 above the hit, tilted to
        // the surface normal. The child is turned to the car's yaw.
        if (this.sombra && this.sombrafilho)
        {
            RaycastHit hit;
            if (Physics.Raycast(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), -Vector3.up, out hit))
            {
                if (this.onlinemode)
                {
                    // Networked cars get the shadow pushed ahead along the car's forward by
                    // speed/100. At speed 30 that is 0.3 units.
                    this.sombra.transform.position = new Vector3(this.transform.position.x, hit.point.y + 0.1f, this.transform.position.z) + this.transform.forward * (this.GetComponent<Rigidbody>().velocity.magnitude / 100f);
                }
                else
                {
                    this.sombra.transform.position = new Vector3(this.transform.position.x, hit.point.y + 0.1f, this.transform.position.z);
                }
                this.sombra.transform.up = hit.normal;
                this.sombrafilho.transform.localRotation = Quaternion.Euler(this.sombrafilho.transform.localRotation.eulerAngles.x, this.transform.rotation.eulerAngles.y, this.sombrafilho.transform.localRotation.eulerAngles.z);
            }
            else
            {
                // With no ground below, the shadow is moved far along x so it doesn't linger at an
                // old spot.
                this.sombra.transform.position = new Vector3(100000000f, 0f, 0f);
            }
        }
        // Both sounds are muted every frame and raised only while the car is active and powered.
        // Every other state stays silent.
        this.motor.volume = 0;
        this.peel.volume = 0;
        if (this.active)
        {
            if (!this.finished)
            {
                // Timers advance at a sixth of real time and stop once the car has finished.
                this.tempototal += Time.deltaTime / 6f;
                this.tempoatual += Time.deltaTime / 6f;
            }
            if (this.energized)
            {
                // velocity is refreshed only in this powered branch. FixedUpdate's downforce
                // therefore uses the speed from the last powered frame.
                this.velocity = this.GetComponent<Rigidbody>().velocity.magnitude;
                float angle = Quaternion.Angle(this.oldrotation, this.transform.localRotation);
                // Squeal pitch changes only above speed 16. Below that, it keeps its last value.
                if (this.velocity / 20f > 0.8f)
                {
                    this.peel.pitch = (this.velocity) / 15f;
                }
                // Squeal volume follows how far the car turned since the last frame. A 3 degree
                // change gives 0.1 times the effects volume.
                this.peel.volume = angle / 30f * MainScript.volumefx;
                this.oldrotation = this.transform.localRotation;
                if (Time.timeScale > 0f)
                {
                    // Each wheel model spins by the speed in degrees per frame, with indexes 0 and
                    // 2 turning opposite to 1 and 3. All four slots must be filled by CriarRodas.
                    this.Rodas[0].transform.Rotate(Vector3.right, -this.velocity);
                    this.Rodas[1].transform.Rotate(Vector3.right, this.velocity);
                    this.Rodas[2].transform.Rotate(Vector3.right, -this.velocity);
                    this.Rodas[3].transform.Rotate(Vector3.right, this.velocity);
                }
                // At motore 1000, pitch is 1.3 and volume is 0.42 times the effects volume, or
                // 0.336 for rivals.
                this.motor.pitch = this.motore / 2000f + 0.8f;
                this.motor.volume = (this.motore / 2000f - 0.08f) * MainScript.volumefx * (this.player ? 1f : 0.8f);
            }
            else
            {
                // Grows by elapsed time times race position, so cars further back add more per
                // second.
                this.tempoparado += Time.deltaTime * this.posicao;
                this.motor.volume = 0f;
                this.peel.volume = 0;
                // Falls by 0.05 per second of unpowered time, taking 160 seconds to go from 9 to
                // 1. This enlarges the speed term in the rival engine formula.
                if (this.iaerrorfix > 1f)
                {
                    this.iaerrorfix -= Time.deltaTime / 20f;
                }
            }
        }
        else
        {
            this.motor.volume = 0f;
            this.peel.volume = 0f;
        }
        // Audio follows Time.timeScale: it pauses at zero and resumes as soon as time runs again.
        if (Time.timeScale <= 0f && this.motor.isPlaying)
        {
            this.motor.Pause();
        }
        if (Time.timeScale > 0f && !this.motor.isPlaying)
        {
            this.motor.Play();
        }
        if (Time.timeScale <= 0f && this.peel.isPlaying)
        {
            this.peel.Pause();
        }
        if (Time.timeScale > 0f && !this.peel.isPlaying)
        {
            this.peel.Play();
        }
    }

    private void FixedUpdate()
    {
        // A finished car stops acting as the player and its collider becomes a trigger, so it no
        // longer collides physically.
        if (this.finished)
        {
            this.player = false;
            this.GetComponent<Collider>().isTrigger = true;
        }
        if (this.active && this.energized)
        {
            if (this.player)
            {
                this.motore = playeracell;
            }
            else
            {
                float calc = 0;
                // calc is reduzir floored at -1, so -2 adds no more than -1 to the speed term.
                if (reduzir < -1)
                {
                    calc = -1f;
                }
                else
                {
                    calc = reduzir;
                }
                // Rival output falls with speed when reduzir is positive and rises when it is
                // negative. For example, reduzir 2, speed 45 and iaerrorfix 9 give 1000 - 2*5 =
                // 990.
                this.motore = 1000f - calc * (this.GetComponent<Rigidbody>().velocity.magnitude / iaerrorfix);
                if (this.motore < 100f)
                {
                    this.motore = 100f;
                }

            }
            if (this.downforce > 0f)
            {
                // Pushes down along the car's own up axis in proportion to speed. Velocity 50 with
                // downforce 3 gives a force of 1.5.
                this.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (this.velocity / 100f) * this.downforce * -1f);
            }
            bool rodaNoChao = false;
            // Airborne steps get almost no drag. A grounded driven wheel restores tempdrag below.
            this.GetComponent<Rigidbody>().drag = 0.01f;
            // Collider slots 2 and 3 are the driven wheels. Each grounded one adds its own push,
            // so two on the ground double the force.
            if (this.ColiderRodas[2].isGrounded)
            {
                this.GetComponent<Rigidbody>().drag = this.tempdrag;
                rodaNoChao = true;
                // A forward push in local space, for example 1000 / 3.5, which is about 286.
                Vector3 force = Vector3.forward * this.motore / this.motordiv;
                if (this.player)
                {
                    // reduzir values of -1 and -2 replace the push with a fixed 300 or 180. For
                    // the player, this happens only when dificuldade is below 2 or below 1
                    // respectively.
                    if (this.reduzir == -1f && MainScript.dificuldade < 2)
                    {
                        force = Vector3.forward * 300f;
                    }
                    if (this.reduzir == -2f && MainScript.dificuldade < 1)
                    {
                        force = Vector3.forward * 180f;
                    }
                }
                else
                {
                    if (this.reduzir == -1f)
                    {
                        force = Vector3.forward * 300f;
                    }
                    if (this.reduzir == -2f)
                    {
                        force = Vector3.forward * 180f;
                    }
                }
                this.GetComponent<Rigidbody>().AddRelativeForce(force);
            }
            if (this.ColiderRodas[3].isGrounded)
            {
                this.GetComponent<Rigidbody>().drag = this.tempdrag;
                rodaNoChao = true;
                Vector3 force2 = Vector3.forward * this.motore / this.motordiv;
                if (this.player)
                {
                    if (this.reduzir == -1f && MainScript.dificuldade < 2)
                    {
                        force2 = Vector3.forward * 300f;
                    }
                    if (this.reduzir == -2f && MainScript.dificuldade < 1)
                    {
                        force2 = Vector3.forward * 180f;
                    }
                }
                else
                {
                    if (this.reduzir == -1f)
                    {
                        force2 = Vector3.forward * 300f;
                    }
                    if (this.reduzir == -2f)
                    {
                        force2 = Vector3.forward * 180f;
                    }
                }
                this.GetComponent<Rigidbody>().AddRelativeForce(force2);
            }
            // count runs 10, 9, … 0, -1, so power is lost after 11 fixed steps in a row with no
            // driven wheel grounded.
            if (!rodaNoChao)
            {
                this.count--;
                if (this.count < 0)
                {

                    this.count = 10;
                    this.energized = false;
                }
            }
            else
            {
                this.count = 10;
            }
        }

        // lastPos freezes once power is lost. A drop of more than 50 units below it flags the
        // follower for recovery.
        if (this.energized)
        {
            this.lastPos = this.transform.position;
        }
        else if (this.lastPos.y - this.transform.position.y > 50)
        {
            this.thiswayfolow.recovery = true;
        }
    }

    /// <summary>
    /// Only stores the object. Start is what hands it to thiswayfolow.
    /// </summary>
    private void SetWay(GameObject Waypointe)
    {
        this.Waypoint = Waypointe;
    }

    /// <summary>
    /// Changes equipment and wheel models only if called before Start.
    /// </summary>
    private void SetPlayer()
    {
        this.player = true;
    }

    private void SetChange()
    {
        this.troca = true;
    }

    private void OnNetworkInstantiate(NetworkMessageInfo msg)
    {
        // A local networked car becomes the player and gets "player" appended to its name. A
        // remote one only switches to online mode, which offsets its shadow.
        this.GetComponent<Rigidbody>().isKinematic = false;
        if (this.GetComponent<NetworkView>())
        {
            if (this.GetComponent<NetworkView>().isMine)
            {

                this.player = true;
                this.gameObject.name = this.gameObject.name + "player";
            }
            else
            {
                this.onlinemode = true;
            }
        }
    }

    public int CompareTo(object obj)
    {
        // Returns 1 for null. An object of another type makes the cast throw.
        acelera_newcar outro = (acelera_newcar)obj;
        if (outro == null)
        {
            return 1;
        }
        // Finished cars compare by total time, lowest first. Others compare by laps, then passed
        // waypoints: at lap 2 with 5 waypoints against lap 2 with 7, this returns 1 and ranks this
        // car behind.
        if (this.finished)
        {
            if (outro.tempototal > this.tempototal)
            {
                return -1;
            }
            if (outro.tempototal < this.tempototal)
            {
                return 1;
            }
            return 0;
        }
        else
        {
            if (outro.voltas > this.voltas)
            {
                return 1;
            }
            if (outro.waypassed > this.waypassed)
            {
                return 1;
            }
            if (outro.voltas == this.voltas && outro.waypassed == this.waypassed)
            {
                return 0;
            }
        }
        return -1;
    }

    public void CriarRodas(int tipoDaRoda)
    {
        // WheelFrictionCurve is a struct and sidewaysFriction returns a copy, so the curve is
        // rebuilt and assigned back for the change to stick.
        WheelFrictionCurve wheelFrictionCurve = new WheelFrictionCurve();
        GameObject original = null;
        // Rivals always get roda1; Start keeps every tier within 0..5.
        if (player)
        {
            switch (tipoDaRoda)
            {
                case 0:
                    original = Resources.Load("roda1") as GameObject;
                    break;

                case 1:
                    original = Resources.Load("roda2") as GameObject;
                    break;

                case 2:
                    original = Resources.Load("roda3") as GameObject;
                    break;

                case 3:
                    original = Resources.Load("roda4") as GameObject;
                    break;

                case 4:
                    original = Resources.Load("roda5") as GameObject;
                    break;

                case 5:
                    original = Resources.Load("roda6") as GameObject;
                    break;
            }
        }
        else
        {
            original = Resources.Load("roda1") as GameObject;
        }
        // Sized for four wheels, so ColiderRodas can hold at most four entries, and Update expects
        // all four.
        this.Rodas = new GameObject[4];
        for (int index = 0; index < this.ColiderRodas.Length; ++index)
        {
            // Each model sits 0.2 units below its collider along the collider's up axis and is
            // parented to the car so it moves with it.
            this.Rodas[index] = Instantiate(original, this.ColiderRodas[index].transform.position + this.ColiderRodas[index].transform.up * -0.2f, this.ColiderRodas[index].transform.rotation) as GameObject;
            this.Rodas[index].transform.parent = this.transform;
            // Keeps the collider's own slip and value points and changes only the stiffness.
            wheelFrictionCurve.extremumSlip = this.ColiderRodas[index].sidewaysFriction.extremumSlip;
            wheelFrictionCurve.extremumValue = this.ColiderRodas[index].sidewaysFriction.extremumValue;
            wheelFrictionCurve.asymptoteSlip = this.ColiderRodas[index].sidewaysFriction.asymptoteSlip;
            wheelFrictionCurve.asymptoteValue = this.ColiderRodas[index].sidewaysFriction.asymptoteValue;
            wheelFrictionCurve.stiffness = stiffnessr;
            this.ColiderRodas[index].sidewaysFriction = wheelFrictionCurve;
            this.ColiderRodas[index].sidewaysFriction = wheelFrictionCurve;
        }
    }
}
