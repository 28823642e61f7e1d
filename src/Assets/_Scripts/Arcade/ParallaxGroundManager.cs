/*
 * Scrolls a parallax container left at speed divided by speedReductionFactor, and hides it on the
 * lowest quality setting.
 */
using UnityEngine;


public class ParallaxGroundManager : MonoBehaviour
{
    [SerializeField] private GameObject ParallaxContainer;
    private Vector3 newPosition = new Vector3(0,0,0);
    public float speed;
    public float speedReductionFactor = 1.3f;


    void Start()
    {
        Reset();
    }
    
    void Update()
    {
         // With speed 13 and factor 1.3 the layer moves 10 units per second. Only x is changed, so
         // y and z stay 0.
         newPosition.x = (ParallaxContainer.transform.position.x -(speed/speedReductionFactor * Time.deltaTime));
        ParallaxContainer.transform.position = newPosition;
    }


    public void Reset()
    {
        ParallaxContainer.transform.position = new Vector3(0, 0, 0);
        if (AppSettingsGeneralManager.current.currentQualitySetup == QualitySetUp.LowestQuality)
        {
            ParallaxContainer.SetActive(false);
        }
        else
        {
            ParallaxContainer.SetActive(true);
        }
    }

    public void RestartFromCheckPointInit(float DistanceToStart)
    {
        Debug.Log("Repositiong PARALLAX from CheckPoint!");
        // Uses the same ratio as Update, so a restart at distance 13 places the layer at x = -10.
        ParallaxContainer.transform.position = new Vector3(-DistanceToStart / speedReductionFactor, 0, 0);
    }
}
