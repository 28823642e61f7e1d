/*
 * Shows and logs the running average FPS. A count starts 3 seconds after Start and updates every
 * LateUpdate until StopCalculation is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSManager : MonoBehaviour
{
    [SerializeField]
    private Text averageFPS;

    private float singleFrameExpectedTime;
    private float actualFrameTime;

    private float averageFps;
    private int totalFrames;

    private bool calculateAverage;

    private void Start()
    {
        Debug.Log("FPSManager singleFrameExpectedTime:" + singleFrameExpectedTime.ToString());
        Invoke("StartCalculation", 3);
    }

    private void LateUpdate()
    {
        if (calculateAverage)
        {
            actualFrameTime = Time.smoothDeltaTime;
            totalFrames++;
            // Running mean of per-frame FPS taken from smoothDeltaTime. Each frame moves the
            // average by 1/n of the gap to the new sample.
            averageFps += (1f / actualFrameTime - averageFps) / totalFrames;
            averageFPS.text = "average fps: " + averageFps.ToString() + "\n ActualFrameTime: " + actualFrameTime.ToString();
            Debug.Log("FPSManager ActualFrameTime:" + actualFrameTime.ToString() + " average fps: " + averageFps.ToString() + "expected frameTime: " + singleFrameExpectedTime.ToString());
        }
    }

    public void StartCalculation()
    {
        // Kept only for logging; nothing here compares against it.
        singleFrameExpectedTime = 1f / Application.targetFrameRate;
        actualFrameTime = 0;
        averageFps = 0;
        totalFrames = 0;
        calculateAverage = true;
    }

    public void StopCalculation()
    {
        calculateAverage = false;
    }
}
