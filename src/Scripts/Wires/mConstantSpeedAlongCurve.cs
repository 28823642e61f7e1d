/*
 * Builds a cubic Bézier wire from four marker transforms and places wire-step prefabs along it at
 * roughly equal arc-length spacing. When an object named VisibilityTrigger enters, the control
 * points are cached and the curve is split into steps of about 0.6 units. Each step's end is found
 * by inverting arc length with Newton's method over a Simpson's-rule integral, and one prefab is
 * spawned per step, with the first and last flagged as start and end. The segment list feeds both
 * spawning and the editor gizmos. The object deactivates itself when the trigger leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class mConstantSpeedAlongCurve : MonoBehaviour
{
    /// <summary>
    /// Each entry holds the start and end point of one step; UpdateConstantStepsCurve clears and
    /// refills the list, and DrawPrefabsOnCurve and OnDrawGizmos read it.
    /// </summary>
    private List<Vector3[]> myGizmoList;


    [SerializeField] private GameObject WireStepPrefab;
    private BoxCollider VisibilityTriggerCollider;
    private WireStepPrefabManager mWireStepPrefabManager;


    /// <summary>
    /// A fresh array is made for every segment because the list stores references; reusing one
    /// array would make every entry the same pair.
    /// </summary>
    Vector3[] myGizmoListSegment = new Vector3[2];

    Color[] colorsArray = new Color[] { Color.white, Color.red, Color.blue, Color.magenta, Color.black };


    public Transform startPoint;
    public Transform endPoint;
    public Transform controlPointStart;
    public Transform controlPointEnd;

    /// <summary>
    /// A is the start, B the start handle, C the end handle and D the end. They are set only in
    /// UpdateConstantStepsCurve, so all curve maths uses marker positions from the last rebuild,
    /// and before the first rebuild the gizmo curve sits at the world origin.
    /// </summary>
    private Vector3 A;
    private Vector3 B;
    private Vector3 C;
    private Vector3 D;

    /// <summary>
    /// Scratch values for DeCasteljausAlgorithm, overwritten on every call.
    /// </summary>
    private Vector3 DCA_Q;
    private Vector3 DCA_R;
    private Vector3 DCA_S;
    private Vector3 DCA_P;
    private Vector3 DCA_T;
    private Vector3 DCA_U;
    private float DCA_oneMinusT;


    void Awake()
    {
        myGizmoList = new List<Vector3[]>();
        VisibilityTriggerCollider = gameObject.AddComponent(typeof(BoxCollider)) as BoxCollider;
        VisibilityTriggerCollider.isTrigger = true;
        // The markers are deactivated, but their transforms can still be read for the curve maths.
        HideControlPoints();
    }

    void Start()
    {
    }

    void InitMe()
    {
        GetLengthNaive(0, 1);
        // Segments must be rebuilt before DrawPrefabsOnCurve reads them, and each call
        // instantiates a fresh set of prefabs.
        UpdateConstantStepsCurve();
        DrawPrefabsOnCurve();
    }

    void OnTriggerEnter(Collider other){
        
        // Matched by name, whereas WireStepPrefabManager matches the same trigger by tag.
        if (other.name == "VisibilityTrigger"){
            InitMe();
        }
    }

    void OnTriggerExit(Collider other){
        if (other.name == "VisibilityTrigger"){
            // Spawned prefabs are parented to this object's parent, not to this object, so they
            // stay active after it deactivates.
            gameObject.SetActive(false);
        }
    }

    void DrawPrefabsOnCurve(){

        int count = 0;

        if (myGizmoList != null){

            Vector3 height;
            float angle;

            foreach (Vector3[] pair in myGizmoList)
            {
                height = pair[1] - pair[0];
                // Vector3.Angle is unsigned, from 0 to 180. A step along this object's up axis
                // gets a z rotation of 90, a step along its right axis gets 0, and a step pointing
                // up-left gets the same rotation as one pointing up-right.
                angle = Vector3.Angle(height, transform.up);

                GameObject mWire = Instantiate(WireStepPrefab, pair[0], Quaternion.identity);
                mWire.transform.localEulerAngles = new Vector3(0, 0, 90 - angle);
                // SetParent keeps world placement by default, so the position and rotation set
                // above survive the reparenting.
                mWire.transform.SetParent(transform.parent);

                // Only the first and last steps are set up here; middle steps stay hidden from
                // their Awake until a visibility trigger reaches them. With a single segment, only
                // the start branch runs.
                if (count == 0){
                    mWireStepPrefabManager = mWire.GetComponent<WireStepPrefabManager>();
                    mWireStepPrefabManager.isStartNode = true;
                    mWireStepPrefabManager.isEndNode = false;
                    mWireStepPrefabManager.InitWire();

                }else if (count == myGizmoList.Count - 1){

                    mWireStepPrefabManager = mWire.GetComponent<WireStepPrefabManager>();
                    mWireStepPrefabManager.isStartNode = false;
                    mWireStepPrefabManager.isEndNode = true;
                    mWireStepPrefabManager.InitWire();

                }else{

                }

                count++;

            }

        }
    }

    void HideControlPoints()
    {

        startPoint.gameObject.SetActive(false);
        endPoint.gameObject.SetActive(false);
        controlPointStart.gameObject.SetActive(false);
        controlPointEnd.gameObject.SetActive(false);
    }


    void UpdateConstantStepsCurve()
    {
        myGizmoList.Clear();

        A = startPoint.position;
        B = controlPointStart.position;
        C = controlPointEnd.position;
        D = endPoint.position;


        DivideCurveIntoStepsOfFixedLenght();
    }

    private void OnDrawGizmos()
    {
        // Each segment picks random colours until it differs from the previous one, so
        // neighbouring steps stand out; the colours change on every repaint.
        int previousColor = Random.Range(0, colorsArray.Length);

        if (myGizmoList != null)
        {

            foreach (Vector3[] a in myGizmoList)
            {

                int Color = Random.Range(0, colorsArray.Length);

                while (Color == previousColor){
                    Color = Random.Range(0, colorsArray.Length);
                }

                previousColor = Color;

                Gizmos.color = colorsArray[Color];
                Gizmos.DrawLine(a[0], a[1]);
            }

        }

        Gizmos.color = Color.white;

        // The curve is drawn in white as 50 straight pieces with a t step of 0.02, starting from
        // A.
        Vector3 previus = A;

        float dt = 0.02f;

        int steps = Mathf.FloorToInt(1f / dt);

        for (int i = 1; i <= steps; i++)
        {
            float t = i * dt;

            Vector3 p = DeCasteljausAlgorithm(t);

            Gizmos.DrawLine(previus, p);

            previus = p;
        }


        // The handle lines from A to B and from C to D are drawn in green.
        Gizmos.color = Color.green;
        Gizmos.DrawLine(A, B);
        Gizmos.DrawLine(C, D);
    }

    private Vector3 DeCasteljausAlgorithm(float t)
    {

        // Three rounds of linear interpolation turn four points into three, then two, then one.
        // t=0 returns A, t=1 returns D and t=0.5 returns (A+3B+3C+D)/8.
        DCA_oneMinusT = 1f - t;

        DCA_Q = DCA_oneMinusT * A + t * B;
        DCA_R = DCA_oneMinusT * B + t * C;
        DCA_S = DCA_oneMinusT * C + t * D;

        DCA_P = DCA_oneMinusT * DCA_Q + t * DCA_R;
        DCA_T = DCA_oneMinusT * DCA_R + t * DCA_S;

        DCA_U = DCA_oneMinusT * DCA_P + t * DCA_T;

        return DCA_U;
    }

    private float GetLengthNaive(float tStart, float tEnd){

        // Sums 10 chord lengths between evenly spaced t values. Chords cut corners, so the result
        // is never longer than the true arc; a straight curve from (0,0) to (6,0) gives exactly 6.
        int steps = 10;
        float dt = (tEnd - tStart) / steps;
        
        var tempPos = DeCasteljausAlgorithm(tStart);
        float totalLength = 0.0f;

        for (int i = 1; i <= steps; ++i){

            float time = tStart + dt * i;

            Vector3 pt = DeCasteljausAlgorithm(time);
            totalLength += Vector3.Magnitude(pt - tempPos);
            tempPos = pt;
        }

        return totalLength;
    }

    private float FindTValue(float d, float totalLength)
    {

        const float accuracy = 0.001f;

        //Initial guess
        float tn = d / totalLength;
        int count = 0;

        while (true)
        {

            // Newton's method on f(t) = length(0,t) - d: since the derivative of f is the speed at
            // t, each step moves t by the length error divided by that speed. On a straight curve
            // with uniform speed, the first guess d/totalLength is already exact.
            float tn1 = tn - (GetLengthSimpsons(0, tn) - d) / GetArcLengthIntegrand(tn);

            // Stops once t moves by less than 0.001 or after 1000 iterations, and returns the
            // previous estimate rather than tn1.
            if (Mathf.Abs(tn1 - tn) < accuracy)
            {
                break;
            }

            tn = tn1; //update T

            count++;

            if (count > 1000)
            {
                break;
            }
        }
        return tn;
    }
    
    private void DivideCurveIntoStepsOfFixedLenght(){

        float stepLenght = 0.6f;

        float curveLenght = GetLengthNaive(0, 1);
        float stepsNumberFloat = curveLenght / stepLenght;
        int stepsNumber = (int)stepsNumberFloat;
        // dt equals stepLenght apart from rounding. Truncating the step count leaves any final
        // remainder shorter than 0.6 without a segment: a length of 2.0 gives 3.33, so 3 steps end
        // at 0.6, 1.2 and 1.8, and a length under 0.6 gives no segments at all.
        float dt = curveLenght / stepsNumberFloat;
        float d = dt;

        Vector3 pt = A;

        Random.State gameRandomState = Random.state;
        // Seeding with 12345 and then restoring the saved state makes this pick repeatable without
        // moving the shared Random sequence used elsewhere.
        Random.InitState(12345);

        int Color = Random.Range(0, colorsArray.Length);
        Random.state = gameRandomState;

        for (int i = 1; i <= stepsNumber; ++i)
        {
            float t = FindTValue(d, curveLenght);
            Vector3 p = DeCasteljausAlgorithm(t);

            myGizmoListSegment = new Vector3[2];
            myGizmoListSegment[0] = pt;
            myGizmoListSegment[1] = p;

            myGizmoList.Add(myGizmoListSegment);

            // Each segment starts where the previous one ended, so the segments form an unbroken
            // chain from A.
            pt = p;
            d += dt;
        }
    }
    
    private void DivideCurveIntoSteps()
    {

        float curveLenght = GetLengthNaive(0, 1);
        int stepsNumber = 10;
        // Uses the same scheme as the fixed-length split but always cuts the curve into 10 equal
        // arc-length steps, so the last point lands near D.
        float dt = curveLenght / stepsNumber;
        float d = dt;

        Vector3 pt = A;

        Random.State gameRandomState = Random.state;
        Random.InitState(12345);

        int Color = Random.Range(0, colorsArray.Length);
        Random.state = gameRandomState;


        for (int i = 1; i <= stepsNumber; ++i)
        {
            float t = FindTValue(d, curveLenght);
            Vector3 p = DeCasteljausAlgorithm(t);

            myGizmoListSegment = new Vector3[2];
            myGizmoListSegment[0] = pt;
            myGizmoListSegment[1] = p;

            myGizmoList.Add(myGizmoListSegment);

            pt = p;
            d += dt;
        }
    }

    //https://en.wikipedia.org/wiki/Bernstein_polynomial
    // DCA = Decasteljau's Algorithm
    private Vector3 DeCasteljausAlgorithmDerivative(float t)
    {
        // The cubic's derivative 3(1-t)²(B-A) + 6(1-t)t(C-B) + 3t²(D-C), expanded into powers of
        // t: t=0 gives 3(B-A) and t=1 gives 3(D-C).
        Vector3 ret = t * t * (-3 * (A - 3 * (B - C) - D));
        ret += t * (6 * (A - 2 * B + C));
        ret += -3 * (A - B);
        return ret;
    }

    private float GetArcLengthIntegrand(float t)
    {
        // The speed along the curve at t is the arc-length integrand, and FindTValue divides by
        // it.
        Vector3 pt = DeCasteljausAlgorithmDerivative(t);

        float l = pt.magnitude;

        return l;
    }

    private float GetLengthSimpsons(float tStart, float tEnd)
    {

        // Composite Simpson's rule needs an even interval count; here there are 20.
        int steps = 20;

        float dt = (tEnd - tStart) / steps;

        float endPointsSum = GetArcLengthIntegrand(tStart) + GetArcLengthIntegrand(tEnd);
        float oddsSum = 0.0f;

        for (int i = 1; i < steps; i += 2)
        {

            float t = tStart + dt * i;

            oddsSum += GetArcLengthIntegrand(t);
        }

        float evensSum = 0.0f;

        for (int i = 2; i < steps; i += 2)
        {

            float t = tStart + dt * i;

            evensSum += GetArcLengthIntegrand(t);
        }

        // Weights are 1 at the ends, 4 at odd samples and 2 at interior even samples, all times
        // dt/3. For a constant speed of 6 over 0 to 1 this gives (12 + 4·60 + 2·54)/60 = 6.
        float l = dt / 3 * (endPointsSum + 4 * oddsSum + 2 * evensSum);

        return l;
    }
}
