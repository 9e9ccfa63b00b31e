using System;
using UnityEngine;

/// <summary>
/// Classe responsável por mover um carro.
/// </summary>
public class acelera : MonoBehaviour, IComparable
{
    /// <summary>
    /// Lista que guarda os colisores de roda de cada carro.
    /// </summary>
    public WheelCollider[] ColiderRodas;

    /// <summary>
    /// Variável que guarda a velocidade de rotação do motor.
    /// </summary>
    public float motore;

    /// <summary>
    /// Determina se é o player correndo.
    /// </summary>
    public bool player;

    /// <summary>
    /// Centro de massa do carro.
    /// </summary>
    public Vector3 centrodemassa;

    public float playeracell;

    /// <summary>
    /// Lista de objetos rodas do carro.
    /// </summary>
    public GameObject[] Rodas;

    /// <summary>
    /// Som do motor do carro.
    /// </summary>
    public AudioSource motor;

    /// <summary>
    /// Som do pneu cantando em curvas.
    /// </summary>
    public AudioSource peel;

    //Determina se o carro esta energizado para usar os colisores das rodas.
    public bool energized = true;

    //Numero de tentativas de acesso ao campo bool "onGround" das rodas.
    private int count = 10;

    /// <summary>
    /// Este numero divide o valor da aceleração.
    /// Quanto menor for o numero, maior a aceleração.
    /// </summary>
    public float motordiv = 2f;

    /// <summary>
    /// Waypoint em que o carro corre.
    /// </summary>
    public GameObject Waypoint;

    /// <summary>
    /// Roptação do carro no frame anterior.
    /// </summary>
    private Quaternion oldrotation;

    /// <summary>
    /// Força do vento agindo no carro.
    /// </summary>
    public float downforce = 1f;

    /// <summary>
    /// Determina se o carro está em modo onlina.
    /// </summary>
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
    /// Multiplicador de desculpa do computador.
    /// Alguns carros tem desculpa para ganhar do jogador por dificuldades.
    /// </summary>
    public float iaerrorfix = 9f;

    /// <summary>
    /// Valor para compensar distancia do player para o começo da pista em caso de timeout.
    /// </summary>
    public float Handcap;

    /// <summary>
    /// Arquivo responsável por fazer o carro seguir os waypoints.
    /// </summary>
    public WayFolow thiswayfolow;

    public float distancia;

    public int Wayspassed;

    public int Wayspassedlap;

    public bool Lapcomplete;

    /// <summary>
    /// Usado para passar infos da velocidade do carro para outros lugares do código.
    /// </summary>
    public float velocity;

    //Pontos do player no chassi.
    public int Chassi;
    
    /// <summary>
    /// Pontos de equipamento.
    /// </summary>
    public int roda;
    
    /// <summary>
    /// Pontos de aderência dos pneus.
    /// </summary>
    public int pneuF;
    
    /// <summary>
    /// Pontos de pontos da roda traseira.
    /// </summary>
    public int pneuR;
    
    /// <summary>
    /// Pontos de suspensão da roda frontal.
    /// </summary>
    public int suspF;
    
    /// <summary>
    /// Pontos de suspensão da roda traseira.
    /// </summary>
    public int suspR;

    /// <summary>
    /// Pontuação do equipamento motor.
    /// </summary>
    public int motored;

    /// <summary>
    /// Pontuação de equipamento.
    /// </summary>
    public int nitro;

    /// <summary>
    /// Pontuação do equipamento carenagem.
    /// </summary>
    public int carenagem;

    /// <summary>
    /// Intensidade do vento na pista.
    /// </summary>
    public float MagnetForce;

    /// <summary>
    /// Sombra do carro.
    /// </summary>
    public GameObject sombra;

    private GameObject sombrafilho;

    /// <summary>
    /// Define se a sombra deve ser ajustada devido ao tamanho do carro.
    /// </summary>
    public Vector3 AjustedaSombra;

    /// <summary>
    /// Usar sombra da f1.
    /// </summary>
    public bool sombradef1;
    
    /// <summary>
    /// Usar sombra da indy.
    /// </summary>
    public bool sombraindy;

    /// <summary>
    /// Usar como modo demo?
    /// </summary>
    public bool demo;
    
    /// <summary>
    /// Afeta o fluxo de correção dos parametros do carro.
    /// </summary>
    private float tempdrag;

    private Vector3 lastPos;

    public AudioListener audiol;

    /// <summary>
    /// Pontuação de equipamento.
    /// </summary>
    public int slot;

    /// <summary>
    /// Aderência lateral dos pneus.
    /// </summary>
    private float stiffnessr = 1f;

    /// <summary>
    /// Aceleração base do computador.
    /// </summary>
    private int numero_magico_aceleracao = 1000;

    /// <summary>
    /// Liga o carro.
    /// </summary>
    /// <returns> Retorna se o carro está ligado. </returns>
    private bool StartEngine()
    {
        active = true;
        return active;
    }

    /// <summary>
    /// Função que roda no primeiro frame do jogo.
    /// </summary>
    private void Start()
    {
        // Always reset here, so a value set in the Inspector is ignored; the stalled branch of
        // Update later lowers it toward 1.
        iaerrorfix = 9f;
        // The Inspector drag is kept as the grounded drag; FixedUpdate swaps between it and 0.01
        // every step.
        tempdrag = GetComponent<Rigidbody>().drag;
        if (player)
        {
            // Carenagem 19, 18 and 17/16 force fixed tiers 6, 7 and 8 for chassis, rear tyre and
            // engine, overriding the saved upgrades.
            if (carenagem == 19)
            {
                Chassi = 6; //7.5
                pneuR = 6;
                motored = 6;
            }
            else if (carenagem == 18)
            {
                Chassi = 7; //14.3
                pneuR = 7;
                motored = 7;
            }
            else if (carenagem == 17 || carenagem == 16)
            {
                Chassi = 8; //18
                pneuR = 8;
                motored = 8;
            }
            else
            {
                // Indices 1, 4 and 8 of MainScript.Equipamentos hold the chassis, rear tyre and
                // engine upgrade levels; values outside 0..8 leave the defaults in place.
                Chassi = MainScript.Equipamentos[1];
                pneuR = MainScript.Equipamentos[4];
                motored = MainScript.Equipamentos[8];
            }
        }
        else
        {
            // Each difficulty step lowers rival drag by 0.05 and adds 2 to downforce, e.g.
            // difficulty 2 gives drag -0.1 and downforce 1 + 4 = 5.
            tempdrag -= MainScript.dificuldade / 20f;
            downforce += MainScript.dificuldade * 2;
            // Random.Range with ints excludes the upper bound, so with chassis upgrade 3 and
            // difficulty 1 the rival gets 0..3; a bound of 0 always yields 0.
            Chassi = UnityEngine.Random.Range(0, MainScript.Equipamentos[1] + MainScript.dificuldade);
            // The +1 lets rival tyres reach the player's level plus difficulty, before the cap of
            // 6 below.
            pneuR = UnityEngine.Random.Range(0, MainScript.Equipamentos[4] + MainScript.dificuldade + 1);
            // Rival engine stays strictly below the player's engine upgrade, so a player at 0
            // faces rivals at 0.
            motored = UnityEngine.Random.Range(0, MainScript.Equipamentos[8]);
            // Rivals are capped at tier 6, so the special tiers 7 and 8 are only reachable by the
            // player.
            if (Chassi > 6)
            {
                Chassi = 6;
            }
            if (pneuR > 6)
            {
                pneuR = 6;
            }
            if (motored > 6)
            {
                motored = 6;
            }
            // Replaces the default base acceleration of 1000 used by rivals in FixedUpdate.
            numero_magico_aceleracao = MainScript.CalculaAceleracaoIA();
        }
        if (demo)
        {
            // Demo cars always use tyre tier 3, whatever the player or random setup picked.
            pneuR = 3;
        }
        // Mass drops slowly with tier until 6, which is much lighter at 7.5; values outside 0..8
        // keep the prefab's mass.
        switch (Chassi)
        {
            case 0:
                GetComponent<Rigidbody>().mass = 21f;
                break;

            case 1:
                GetComponent<Rigidbody>().mass = 20f;
                break;

            case 2:
                GetComponent<Rigidbody>().mass = 19.5f;
                break;

            case 3:
                GetComponent<Rigidbody>().mass = 19f;
                break;

            case 4:
                GetComponent<Rigidbody>().mass = 18.5f;
                break;

            case 5:
                GetComponent<Rigidbody>().mass = 18.3f;
                break;

            case 6:
                GetComponent<Rigidbody>().mass = 7.5f;
                break;

            case 7:
                GetComponent<Rigidbody>().mass = 14.3f;
                break;

            case 8:
                GetComponent<Rigidbody>().mass = 18f;
                break;
        }
        // motordiv divides engine force, so lower is faster: at motore 1000, tier 0 gives 200 per
        // grounded wheel and tier 6 about 769.
        switch (motored)
        {
            case 0:
                motordiv = 5f;
                break;

            case 1:
                motordiv = 4.5f;
                break;

            case 2:
                motordiv = 4f;
                break;

            case 3:
                motordiv = 3.5f;
                break;

            case 4:
                motordiv = 3f;
                break;
            
            case 5:
                motordiv = 2.6f;
                break;

            case 6:
                motordiv = 1.3f;
                break;

            case 7:
                motordiv = 1.4f;
                break;

            case 8:
                motordiv = 2.4f;
                break;
        }
        // Sideways stiffness grows with tyre tier; an unmatched value keeps the field's default of
        // 1.
        switch (pneuR)
        {
            case 0:
                stiffnessr = 0.07f;
                break;

            case 1:
                stiffnessr = 0.12f;
                break;

            case 2:
                stiffnessr = 0.18f;
                break;

            case 3:
                stiffnessr = 0.25f;
                break;

            case 4:
                stiffnessr = 0.38f;
                break;

            case 5:
                stiffnessr = 0.4f;
                break;

            case 6:
                stiffnessr = 0.44f;
                break;

            case 7:
                stiffnessr = 0.54f;
                break;

            case 8:
                stiffnessr = 0.5f;
                break;
        }
        if (Waypoint)
        {
            thiswayfolow.WayPoint = Waypoint;
        }
        GetComponent<Rigidbody>().centerOfMass = centrodemassa;
        // Must run after stiffnessr is chosen, because CriarRodas copies it into each wheel
        // collider.
        CriarRodas(pneuR);
        GameObject original;
        if (sombraindy)
        {
            original = Resources.Load("Sombra_Indy") as GameObject;
            print(original);
        }
        else if (sombradef1)
        {
            original = Resources.Load("Sombra_F1") as GameObject;
        }
        else
        {
            original = Resources.Load("Sombra") as GameObject;
        }
        // The shadow is a separate scene object, not a child of the car, so Update has to move it
        // every frame.
        sombra = Instantiate(original, transform.position + new Vector3(0f, -1.7f, 0f), transform.rotation) as GameObject;
        sombrafilho = sombra.transform.GetChild(0).gameObject;
        // AjustedaSombra is set as the scale directly, so a zero vector hides the shadow.
        sombrafilho.transform.localScale = AjustedaSombra;

        if (this.player)
        {
            this.audiol.enabled = true;
        }
        motor.volume = 0;
        peel.volume = 0;
    }

    /// <summary>
    /// Função que roda antes de toda renderização de frame na tela.
    /// </summary>
    private void Update()
    {
        if (sombra && sombrafilho)
        {
            RaycastHit hit;
            // A raycast straight down places the shadow just 0.1 above the ground and tilts it to
            // the surface normal.
            if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z), -Vector3.up, out hit))
            {
                if (onlinemode)
                {
                    // Networked cars push the shadow forward by speed/100, e.g. 50 m/s moves it
                    // 0.5 ahead.
                    sombra.transform.position = new Vector3(transform.position.x, hit.point.y + 0.1f, transform.position.z) + transform.forward * (GetComponent<Rigidbody>().velocity.magnitude / 100f);
                }
                else
                {
                    sombra.transform.position = new Vector3(transform.position.x, hit.point.y + 0.1f, transform.position.z);
                }
                sombra.transform.up = hit.normal;
                sombrafilho.transform.localRotation = Quaternion.Euler(sombrafilho.transform.localRotation.eulerAngles.x, transform.rotation.eulerAngles.y, sombrafilho.transform.localRotation.eulerAngles.z);
            }
            else
            {
                // With no ground below, the shadow is moved far away rather than hidden or
                // destroyed.
                sombra.transform.position = new Vector3(100000000f, 0f, 0f);
            }
        }
        // Volumes are reset each frame, so a sound plays only while the branches below set it
        // again.
        motor.volume = 0;
        peel.volume = 0;
        if (active)
        {
            if (!finished)
            {
                // Race times advance at one sixth of real time, and stop once finished is set.
                tempototal += Time.deltaTime / 6f;
                tempoatual += Time.deltaTime / 6f;
            }
            if (energized)
            {
                velocity = GetComponent<Rigidbody>().velocity.magnitude;
                float angle = Quaternion.Angle(oldrotation, transform.localRotation);
                // Tyre pitch changes only above 16 m/s; below that it keeps its last value.
                if ((velocity / 20f) > 0.8f)
                {
                    peel.pitch = (velocity) / 15f;
                }
                // Volume follows the frame's turn angle, so a 30 degree turn in one frame gives
                // full volume before volumefx.
                peel.volume = (angle / 30f) * MainScript.volumefx;
                oldrotation = transform.localRotation;
                if (Time.timeScale > 0f)
                {
                    // Left and right wheel models spin opposite ways because they are mirrored;
                    // the degrees per frame equal speed, so the spin rate depends on frame rate.
                    Rodas[0].transform.Rotate(Vector3.right, -velocity);
                    Rodas[1].transform.Rotate(Vector3.right, velocity);
                    Rodas[2].transform.Rotate(Vector3.right, -velocity);
                    Rodas[3].transform.Rotate(Vector3.right, velocity);
                }

                //Determina o som pela velocidade atual do motor.
                motor.pitch = (motore / 2000f) + 0.8f;
                // At motore 1000 the pitch is 1.3 and the volume 0.42 times volumefx; rivals play
                // at 80 percent.
                motor.volume = ((motore / 2000f) - 0.08f) * MainScript.volumefx * (player ? 1f : 0.8f);
            }
            else
            {
                // While stalled, time waits in proportion to race position, so cars further back
                // build it up faster.
                tempoparado += Time.deltaTime * posicao;
                motor.volume = 0f;
                peel.volume = 0;
                if (iaerrorfix > 1f)
                {
                    // Each stalled second lowers iaerrorfix by 0.05, never below about 1, which
                    // raises the speed penalty in the rival thrust formula.
                    iaerrorfix -= Time.deltaTime / 20f;
                }
            }
        }
        else
        {
            motor.volume = 0f;
            peel.volume = 0f;
        }

        //Carro fica em pausa.
        if (Time.timeScale <= 0f && motor.isPlaying)
        {
            motor.Pause();
        }
        if (Time.timeScale > 0f && !motor.isPlaying)
        {
            motor.Play();
        }
        if (Time.timeScale <= 0f && peel.isPlaying)
        {
            peel.Pause();
        }
        if (Time.timeScale > 0f && !peel.isPlaying)
        {
            peel.Play();
        }
    }

    /// <summary>
    /// Função que roda antes da física do jogo.
    /// </summary>
    private void FixedUpdate()
    {
        if (finished)
        {
            // A finished car stops using player input and becomes a trigger, so it no longer
            // blocks other cars.
            player = false;
            GetComponent<Collider>().isTrigger = true;
        }
        if (active && energized)
        {
            if (player)
            {
                motore = playeracell;
            }
            else
            {
                float calc = 0;
                // reduzir is held at -1 or above before use; values of -2 or lower are only
                // checked in the grounded branches.
                if (reduzir < -1f)
                {
                    calc = -1f;
                }
                else
                {
                    calc = reduzir;
                }
                
                // Example: base 1000, reduzir 1, speed 45 and iaerrorfix 9 give 1000 - 5 = 995;
                // motore never drops below 100.
                motore = numero_magico_aceleracao - calc * (GetComponent<Rigidbody>().velocity.magnitude / iaerrorfix);
                if (motore < 100f)
                {
                    motore = 100f;
                }
            }
            if (downforce > 0f)
            {
                // Downforce pushes down along the car's own axis and grows with the speed stored
                // in Update.
                GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * (velocity / 100f) * downforce * -1f);
            }
            bool rodaNoChao = false;
            // Drag is almost zero in the air and goes back to the grounded value as soon as a rear
            // wheel touches down.
            GetComponent<Rigidbody>().drag = 0.01f;
            // Only rear collider indices 2 and 3 drive the car, and each grounded one adds its own
            // thrust, so two wheels give double force.
            if (ColiderRodas[2].isGrounded)
            {
                GetComponent<Rigidbody>().drag = tempdrag;
                rodaNoChao = true;
                Vector3 force = Vector3.forward * motore / motordiv;
                if (player)
                {
                    // Player fixed thrust for reduzir -1 or -2 applies only at low difficulty;
                    // otherwise the engine force is kept.
                    if (reduzir == -1f && MainScript.dificuldade < 2)
                    {
                        force = Vector3.forward * 300f;
                    }
                    if (reduzir == -2f && MainScript.dificuldade < 1)
                    {
                        force = Vector3.forward * 180f;
                    }
                }
                else
                {
                    // Rivals always take the fixed 300 or 180 thrust when reduzir is exactly -1 or
                    // -2.
                    if (reduzir == -1f)
                    {
                        force = Vector3.forward * 300f;
                    }
                    if (reduzir == -2f)
                    {
                        force = Vector3.forward * 180f;
                    }
                }
                GetComponent<Rigidbody>().AddRelativeForce(force);
            }
            if (ColiderRodas[3].isGrounded)
            {
                GetComponent<Rigidbody>().drag = tempdrag;
                rodaNoChao = true;
                Vector3 force2 = Vector3.forward * motore / motordiv;
                if (player)
                {
                    if (reduzir == -1f && MainScript.dificuldade < 2)
                    {
                        force2 = Vector3.forward * 300f;
                    }
                    if (reduzir == -2f && MainScript.dificuldade < 1)
                    {
                        force2 = Vector3.forward * 180f;
                    }
                }
                else
                {
                    if (reduzir == -1f)
                    {
                        force2 = Vector3.forward * 300f;
                    }
                    if (reduzir == -2f)
                    {
                        force2 = Vector3.forward * 180f;
                    }
                }
                GetComponent<Rigidbody>().AddRelativeForce(force2);
            }
            // After 11 fixed steps in a row with neither rear wheel grounded, the car loses power;
            // count starts again when a wheel lands.
            if (!rodaNoChao)
            {
                count--;
                if (count < 0)
                {
                    count = 10;
                    energized = false;
                }
            }
            else
            {
                count = 10;
            }
        }

        if (energized)
        {
            lastPos = transform.position;
        }
        else if (lastPos.y - transform.position.y > 50)
        {
            thiswayfolow.recovery = true;
        }
    }

    /// <summary>
    /// Define o waypoint do carro.
    /// </summary>
    /// <param name="Waypointe"> Novo waypoint. </param>
    private void SetWay(GameObject Waypointe)
    {
        Waypoint = Waypointe;
    }

    /// <summary>
    /// Marca o carro como sendo do player.
    /// </summary>
    private void SetPlayer()
    {
        player = true;
    }

    /// <summary>
    /// Identifica que o carro esta em uma troca de players (relacionado com o fim da corrida).
    /// </summary>
    private void SetChange()
    {
        troca = true;
    }

    /// <summary>
    /// Configura o carro ao ser instanciado na rede.
    /// </summary>
    /// <param name="msg"> Informações da mensagem de rede. </param>
    private void OnNetworkInstantiate(NetworkMessageInfo msg)
    {
        // Networked copies need live physics, since their Rigidbody is enabled here.
        GetComponent<Rigidbody>().isKinematic = false;

        if (GetComponent<NetworkView>())
        {
            if (GetComponent<NetworkView>().isMine)
            {
                player = true;
                // The local instance gets "player" added to its name, and other code may search
                // for it by that name.
                gameObject.name += "player";
            }
            else
            {
                onlinemode = true;
            }
        }
    }

    /// <summary>
    /// Determina a posição do player no ranking.
    /// </summary>
    public int CompareTo(object obj)
    {
        // A direct cast, so any non-acelera object throws; only null reaches the check below.
        acelera outro = (acelera)obj;
        if (outro == null)
        {
            return 1;
        }
        // Finished cars sort by accumulated time, and unfinished ones by laps, then by waypoints
        // passed.
        if (finished)
        {
            if (outro.tempototal > tempototal)
            {
                return -1;
            }
            if (outro.tempototal < tempototal)
            {
                return 1;
            }
            return 0;
        }
        else
        {
            // A result of 1 puts the other car first, so sorting gives leaders first.
            if (outro.voltas > voltas)
            {
                return 1;
            }
            // Waypoint counts are compared even when this car has more laps, so it can rank behind
            // a car with fewer laps but more waypoints.
            if (outro.waypassed > waypassed)
            {
                return 1;
            }
            if (outro.voltas == voltas && outro.waypassed == waypassed)
            {
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Função responsável por criar as rodas do carro.
    /// </summary>
    public void CriarRodas(int tipoDaRoda)
    {
        WheelFrictionCurve wheelFrictionCurve = new WheelFrictionCurve();
        GameObject original=null;
        // Only the player or networked cars get a tyre model matching their tier; 6 and above use
        // roda7, and local rivals always use roda1.
        if ((player || onlinemode))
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

                default:
                    original = Resources.Load("roda7") as GameObject;
                    break;
            }
        }
        else
        {
            original = Resources.Load("roda1") as GameObject;
        }

        // Always four slots, so ColiderRodas must have at most four entries, and Update expects
        // exactly four.
        Rodas = new GameObject[4];
        for (int index = 0; index < ColiderRodas.Length; ++index)
        {
            // Each wheel model sits 0.2 below its collider along the collider's up axis and is
            // parented to the car.
            Rodas[index] = Instantiate(original, ColiderRodas[index].transform.position + ColiderRodas[index].transform.up * -0.2f, ColiderRodas[index].transform.rotation) as GameObject;
            Rodas[index].transform.parent = transform;
            // A new curve keeps each collider's slip shape and changes only its stiffness.
            wheelFrictionCurve.extremumSlip = ColiderRodas[index].sidewaysFriction.extremumSlip;
            wheelFrictionCurve.extremumValue = ColiderRodas[index].sidewaysFriction.extremumValue;
            wheelFrictionCurve.asymptoteSlip = ColiderRodas[index].sidewaysFriction.asymptoteSlip;
            wheelFrictionCurve.asymptoteValue = ColiderRodas[index].sidewaysFriction.asymptoteValue;
            wheelFrictionCurve.stiffness = stiffnessr;
            ColiderRodas[index].sidewaysFriction = wheelFrictionCurve;

            ColiderRodas[index].sidewaysFriction = wheelFrictionCurve;
        }
    }
}
