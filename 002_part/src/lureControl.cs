/*
 * Moves the lure's rigidbody relative to the rod tip according to the current game state. Update
 * copies gameState.gameState into curState and calls ChangeState once for each change, which sets
 * up gravity, joints and positions. FixedUpdate then runs the movement for that state on every
 * physics step. Distance is shared through GameData: the squared distance from the rod tip is
 * reported while idle, a cast distance is stored on entering Lure, and Lure and Battle read it
 * back to reel the lure in proportionally. SetLureType, ChangeLure and DisableLure change what the
 * hinge joint holds.
 */
using UnityEngine;

public class lureControl : MonoBehaviour
{
    public Transform rodEdge;
    private float castPawer = 10f;

    /// <summary>
    /// This limit is compared with the squared distance to the rod tip in the Result, Failed,
    /// PopuMsg and Vain states. It is reset to 0.01 on Idle and taken from the Catch state when a
    /// catch ends.
    /// </summary>
    public float lineLength = 1.2f;
    public float catchLineLength;
    public GameState gameState;
    public GameObject fishManager;
    public Rigidbody dummyBody;

    GameData gameData;
    ObjectSetup objectSetup;
    RodControl rodCon;
    GameObject lureObject;
    Vector3 force;

    GameState._State curState;
    float updateTime;
    /// <summary>
    /// Holds the previous GameData distance, which is the denominator of the reel ratio in the Lure
    /// and Battle states.
    /// </summary>
    float distance;
    float savedLength;
    int selectedLure;
    bool maxLength;

    void Awake()
    {
        // objectSetup has to exist before Start calls SetLureType.
        objectSetup = GlobalData.Instance().lureObject;

        gameData = GameData.Instance();
    }

    // Use this for initialization
    void Start()
    {
        rodCon = RodControl.Instance();
        curState = GameState._State.state_Idle;

        selectedLure = Player.Instance().GetSelectLureID();
        // SetLureType creates lureObject, so it must run before the lure is positioned below.
        SetLureType(selectedLure);

        lureObject.transform.position = transform.position;
        lureObject.rigidbody.position = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        GameState tempGs = gameState;
        if (curState != tempGs.gameState)
        {
            ChangeState(tempGs.gameState);
            curState = tempGs.gameState;
        }

    }

    void FixedUpdate()
    {
        if (transform == null)
            return;

        // Idle State
        if (curState == GameState._State.state_Idle)
        {
            // Reports the squared magnitude, not the plain distance.
            Vector3 pos = rigidbody.position - rodEdge.position;
            float sqrStr = pos.sqrMagnitude;

            gameData.SetDistance(sqrStr);
        }
        // Result State
        // Failed State
        // Popu Message State
        else if (curState == GameState._State.state_Result ||
            curState == GameState._State.state_Failed ||
            curState == GameState._State.state_PopuMsg)
        {
            Vector3 pos = rigidbody.position - rodEdge.position;
            float sqrStr = pos.sqrMagnitude;
            // For example, with a squared offset of 4 and lineLength 1.2, the offset is scaled by
            // 0.3 toward the rod tip and the lure is stopped.
            if (sqrStr > lineLength)
            {
                pos *= lineLength / sqrStr;
                rigidbody.position = rodEdge.position + pos;
                rigidbody.velocity = Vector3.zero;
            }
            gameData.SetDistance(sqrStr);
        }
        else if (curState == GameState._State.state_Cast)
        {
        }
        // Lure State
        else if (curState == GameState._State.state_Lure)
        {
            rigidbody.velocity = Vector3.zero;

            float curDistance = gameData.Distance;
            // The horizontal offset from the rod tip shrinks in proportion to the distance; for
            // example, going from 40 to 38 gives a ratio of 0.95, and the lure keeps its height.
            float ratio = curDistance / distance;
            distance = curDistance;

            Vector3 temp = rigidbody.position - rodEdge.position;
            temp *= ratio;
            Vector3 pos = rodEdge.position + temp;
            pos.y = rigidbody.position.y;
            transform.position = pos;

            // Child 0 is placed 1 below and 2 in front of the rod tip in -z, but never lower than
            // the lure, and it is pushed 0.5 past the lure in z if it would fall behind it.
            pos = rodEdge.position;
            pos.y -= 1f;
            pos.z -= 2f;

            if (pos.y < transform.position.y)
                pos.y = transform.position.y;
            if (pos.z < transform.position.z)
                pos.z = transform.position.z + 0.5f;

            transform.GetChild(0).transform.position = pos;
        }
        // Battle State
        else if (curState == GameState._State.state_Battle)
        {
            rigidbody.velocity = Vector3.zero;

            float distance = gameData.Distance;
            // A non-positive distance is treated as 1, so the denominator stored for the next step
            // stays positive.
            if (distance <= 0) distance = 1.0f;
            float ratio = distance / this.distance;
            this.distance = distance;
            Vector3 temp = rigidbody.position - rodEdge.position;
            temp *= ratio;
            Vector3 pos = rodEdge.position + temp;

            // Sideways drift happens only beyond a distance of 10. FishDir 1 moves toward +x and
            // FishDir 2 toward -x.
            if (distance > 10f)
            {
                if (gameData.PowerFishMode)
                {
                    // In power-fish mode the drift is faster and bounces between x = 3 and x = -2.
                    if (gameData.FishDir == 1)
                    {
                        pos.x += 0.007f;
                        if (pos.x > 3)
                            gameData.FishDir = 2;
                    }
                    else if (gameData.FishDir == 2)
                    {
                        pos.x -= 0.007f;
                        if (pos.x < -2)
                            gameData.FishDir = 1;
                    }
                }
                else
                {
                    // Outside power mode the drift does not reverse here; FishDir changes
                    // elsewhere, such as in OnTriggerEnter.
                    if (gameData.FishDir == 1)
                    {
                        pos.x += 0.005f;
                    }
                    else if (gameData.FishDir == 2)
                    {
                        pos.x -= 0.005f;
                    }
                }
            }

            // z is never allowed below -10.5.
            if (pos.z <= -10.5f) pos.z = -10.5f;

            pos.y = rigidbody.position.y;
            rigidbody.position = pos;
        }
        // Catch State
        else if (curState == GameState._State.state_Catch)
        {
            Vector3 temp = transform.position - rodEdge.position;
            float lineLength = temp.sqrMagnitude;

            // While the squared distance is above 0.2 and the lure is below y = -1.2, the lure
            // rises 0.05 each step with its vertical velocity cleared.
            if (lineLength > 0.2f && transform.position.y < -1.2f)
            {
                savedLength = lineLength;
                Vector3 pos = transform.position;
                pos.y += 0.05f;
                transform.position = pos;
                Vector3 velo = rigidbody.velocity;
                velo.y = 0f;
                rigidbody.velocity = velo;
            }
            else
            {
                // On reaching the top, the state moves straight to Result, and the squared length
                // becomes the limit used there.
                gameState.ChangeState(GameState._State.state_Result);
                curState = GameState._State.state_Result;
                this.lineLength = lineLength;
            }
        }
        // Vain State
        else if (curState == GameState._State.state_Vain)
        {
            Vector3 temp = transform.position - rodEdge.position;
            float lineLength = temp.sqrMagnitude;

            // Reels in with the same clamping as Result and asks gameState for Idle once the lure
            // is within the limit.
            if (lineLength > this.lineLength)
            {
                temp *= this.lineLength / lineLength;
                rigidbody.position = rodEdge.position + temp;
                Vector3 velo = rigidbody.velocity;
                velo.y = 0f;
                rigidbody.velocity = velo;
            }
            else
            {
                gameState.ChangeState(GameState._State.state_Idle);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Any trigger contact sets FishDir to 2, which makes the Battle state drift toward -x.
        gameData.FishDir = 2;
    }

    void ChangeState(GameState._State state)
    {
        // Idle turns gravity on, stops all motion, tightens the limit to 0.01, pulls the lure
        // toward the rod tip, reattaches a lure object and connects the rod tip's SpringJoint to
        // this body.
        if (state == GameState._State.state_Idle)
        {
            rigidbody.useGravity = true;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            this.lineLength = 0.01f;

            Vector3 pos = transform.position - rodEdge.position;
            float lineLength = pos.sqrMagnitude;

            if (lineLength > this.lineLength)
            {
                pos *= this.lineLength / lineLength;
                rigidbody.position = rodEdge.position + pos;
                rigidbody.velocity = Vector3.zero;
                transform.position = rigidbody.position;
            }

            SetLureType(selectedLure);

            rodCon.rodEdgePos.GetComponent<SpringJoint>().connectedBody = rigidbody;

            maxLength = false;
        }
        else if (state == GameState._State.state_Cast)
        {

        }
        else if (state == GameState._State.state_Vain)
        {
            // The first child is moved onto the lure.
            transform.GetChild(0).transform.position = transform.position;
        }
        else if (state == GameState._State.state_Lure)
        {
            // Gravity is turned off and the lure is placed at GameData.LurePos, then
            // SetCastDistance seeds the distance used by the Lure-state ratio.
            rigidbody.velocity = Vector3.zero;
            rigidbody.useGravity = false;

            dummyBody.transform.position = gameData.LurePos;
            rigidbody.position = gameData.LurePos;

            gameState.SetParticle();
            SetCastDistance();
        }
        else if (state == GameState._State.state_Battle)
        {
            // The current distance is stored as the baseline for the first Battle ratio.
            distance = gameData.Distance;

            transform.GetChild(0).transform.position = transform.position;
        }
        else if (state == GameState._State.state_Catch)
        {
            // The lure drops to y = -2, the fish manager is placed on it with gravity and hung
            // from the hinge joint, and the Catch state then lifts both.
            Vector3 pos = transform.position;
            pos.y = -2f;
            transform.position = pos;

            fishManager.transform.position = transform.position;
            fishManager.rigidbody.useGravity = true;
            fishManager.rigidbody.velocity = Vector3.zero;
            rigidbody.GetComponent<HingeJoint>().connectedBody = fishManager.rigidbody;

            savedLength = 100f;

            transform.GetChild(0).transform.position = transform.position;
        }
        else if (state == GameState._State.state_Failed)
        {
            // The lure is returned to the rod tip with gravity on.
            rigidbody.useGravity = true;
            rigidbody.velocity = Vector3.zero;

            transform.position = rodCon.rodEdgePos.position;
            transform.GetChild(0).transform.position = transform.position;
        }
    }

    void SetCastDistance()
    {
        float maxDistance = gameData.MaxDistance;

        // For example, with MaxDistance 90 and CastPower 15, the result is 30 + 15 × 60 / 30 = 60.
        // The random factor then gives 42 to 78, and the value is capped at 90.
        float distance = 30f + gameData.CastPower * (maxDistance - 30f) / 30f;
        distance *= (0.7f + Random.value * 0.6f);
        if (distance > maxDistance)
            distance = maxDistance;

        gameData.SetDistance(distance);

        // The distance is read back from GameData after it is set, so the first Lure ratio starts
        // from the stored value.
        this.distance = gameData.Distance;
    }


    public void SetLureType(int type)
    {
        // An object is taken from objectSetup at the chosen index, placed on this body, turned 90°
        // and 180°, and then hung from the hinge while GameData gets the player's lure data.
        objectSetup.SelectedIndex = type;
        GameObject obj = objectSetup.GetObject();
        obj.transform.position = transform.position;
        obj.transform.Rotate(new Vector3(90f, 180f, 0f));

        gameData.SetLureData(Player.Instance().GetSelectLureData());

        lureObject = obj;
        rigidbody.GetComponent<HingeJoint>().connectedBody = lureObject.rigidbody;
    }

    public void ChangeLure(int type)
    {
        // The current lure object is deleted before the new one is created, and the new one is
        // then moved onto this body.
        objectSetup.DeleteObject();
        selectedLure = type;
        SetLureType(type);
        lureObject.transform.position = transform.position;
        lureObject.rigidbody.position = transform.position;
    }

    public void DisableLure()
    {
        // dummyBody takes the lure's place on the hinge, so the joint stays connected.
        objectSetup.DeleteObject();
        dummyBody.transform.position = transform.position;
        rigidbody.GetComponent<HingeJoint>().connectedBody = dummyBody;
    }

    public void DisableLine()
    {
    }
}
