/*
 * Applies the gameplay effect of a collected power-up. Pickups call PowerUpCollected through the
 * static current instance, and each power-up type maps to calls on the GameController found on the
 * same GameObject in Awake.
 */
using UnityEngine;

public class ArcadePowerUpsManager : MonoBehaviour
{
    //it controls all the powerups effects  

    
    public static ArcadePowerUpsManager current;

    private GameController mGameController;
    /// <summary>
    /// Sets the shared instance and caches the GameController. Both must be in place before any
    /// pickup calls PowerUpCollected, which uses mGameController without a null check.
    /// </summary>
    private void Awake()
    {
        current = this;
        mGameController = GetComponent<GameController>();
    }


    public void PowerUpCollected(PowerUpsTypes PowUpType,float valueA=0,float valueB=0,string label="")
    {
        switch (PowUpType)
        {
            case PowerUpsTypes.SpeedUp_3:
                mGameController.AddSpeed(1.3f);
                break;
            case PowerUpsTypes.SpeedDown_3:
                mGameController.AddSpeed(-1.3f);
                break;
            case PowerUpsTypes.StarsMultiply: //In this case i use it as a Multisplier (X2);
                mGameController.CollectStarsMultiplier(2);
                break;
            // Jumps apply an instant vertical velocity change, 2.5 up or 1.3 down, and also cut
            // speed by 0.65.
            case PowerUpsTypes.JumpUP_3:
                mGameController.AddForceToRing(new Vector3(0, 2.5f, 0), ForceMode.VelocityChange);
                mGameController.AddSpeed(-0.65f);
                break;
            case PowerUpsTypes.JumpDown_3:
                mGameController.AddForceToRing(new Vector3(0, -1.3f, 0), ForceMode.VelocityChange);
                mGameController.AddSpeed(-0.65f);
                break;
            case PowerUpsTypes.CollectAllVolume:
                break;
            case PowerUpsTypes.Freeze_1:
                mGameController.FreezeRing(0.7f);
                break;
            default:
                Debug.Log("ArcadePowerUpsManager WARNING! PowerUpCollected:" + PowUpType.ToString() + " Insert code here to do PowerUp actions!!!");
                break;
        }
    }
}
