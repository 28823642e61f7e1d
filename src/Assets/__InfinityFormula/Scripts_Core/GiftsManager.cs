/*
 * Grants a daily gem gift that grows with consecutive days of play, and posts each gift as a
 * GemGiftBox item to NewContentsAvailableGeneralManager. Start waits one second, then loads state
 * from PlayerPrefs and runs the calendar-day check; the same check runs three seconds after the
 * app resumes. Each check reloads the saved state, compares UTC calendar dates with the last gift
 * date, adjusts the multiplier, gives the gem step times the multiplier, and saves the new date.
 * GetDailyGift is a separate timer-based path, and remote settings can replace the gem step and
 * both timing values.
 */
using UnityEngine;
using System.Collections;

public class GiftScriptableObject : ScriptableObject
{
    public string StringID;
    public string IconName;
    public int Gems;
    public bool ShowInAchievements;

}

public class GiftsManager : MonoBehaviour
{
    public static GiftsManager current;
    [SerializeField]
    private Texture2D GiftBoxIcon;
    [HideInInspector]
    public int DailyGiftGemsStep = 10;
    /// <summary>
    /// Loaded from PlayerPrefs with 1 as the default; CheckAndGetRealDailyGift never lets it drop
    /// below 1.
    /// </summary>
    [HideInInspector]
    public int DailyGiftMultiplier = 1;//RELATIVO AI GIORNI CONSECUTIVI DI PLAY
    private string GiftStringIDPrefix = @"Gift_";
    //DAILY GIFT
    private int GiftExpireTimeTotalMinutes = 240 * 60;//THE GIFT EXPIRED IF YOU DON'T GET IT WITHIN x MINUTES FROM READY TIME
    private System.DateTime DateTimeLastDailyGiftGet;
    /// <summary>
    /// Minutes from the last gift until GetRemainingTime turns positive. LoadData converts it to
    /// DailyGiftInterval, so the TimeSpan fields are only valid after LoadData has run.
    /// </summary>
    private int DailyGiftTotalMinutesInterval = 1;
    private System.TimeSpan GiftExpireTime;

    private System.TimeSpan DailyGiftInterval;

    private System.TimeSpan remainigTimeBeforeGiftisCollectable;
    private System.TimeSpan remainingTimeBeforeGiftExpire;
    public bool isDailyGiftCollectable;
    public bool isDailyGiftExpired;
    /// <summary>
    /// GetDailyGift reads and sets this flag and it is saved with the rest;
    /// CheckAndGetRealDailyGift neither reads nor changes it.
    /// </summary>
    public int hasDailyGiftBeenGiven;//0= DAILYGIFT HAS NOT BEEN GIVEN,1=TRUE!,//THIS HELPS TO SEQUENTIALLY COUNT THE NUMBER OF DAY OF CONSECUTIVE PLAY!!! 
    private double timex;
    private bool isCycleRunning = false;

    /// <summary>
    /// Stops CheckAndGetRealDailyGift from starting a second check while one is in progress.
    /// </summary>
    private bool checkingDailyGift;

    private void Awake()
    {
        current = this;
    }

    // Use this for initialization
    private void Start()
    {
        // Invoke runs InitMe one second later, so loading and the first check happen after this
        // frame's Start calls.
        Invoke("InitMe", 1f);
    }

    private void InitMe()
    {
        Debug.LogWarning("GiftsManager - InitMe() ");
        LoadData();
        CheckAndGetRealDailyGift();
    }
    
    /// <summary>
    /// Acts only while hasDailyGiftBeenGiven is not 1. Once the interval has passed, if the time
    /// since then has reached GiftExpireTime the streak restarts at 1; otherwise the current
    /// multiplier is paid and then raised by one. In both cases the flag becomes 1 and the state is
    /// saved, while DateTimeLastDailyGiftGet stays unchanged.
    /// </summary>
    public void GetDailyGift()
    {
        Debug.Log("GiftsManager - GetDailyGift | hasDailyGiftBeenGiven:" + hasDailyGiftBeenGiven);
        if (hasDailyGiftBeenGiven != 1)
        {
            ///EVALUATE GIFT DAILY STATUS
            System.TimeSpan remainigTime = GetRemainingTime();
            Debug.Log("GiftsManager - GetDailyGift | remainigTime:" + remainigTime.ToString());
            // Zero or negative means the interval has not passed yet, so nothing is given or
            // saved.
            if (remainigTime.TotalSeconds <= 0)
            {
                return;
            }
            else
            {
                if (remainigTime.TotalSeconds > 0 && remainigTime.TotalSeconds >= GiftExpireTime.TotalSeconds)
                {
                    DailyGiftMultiplier = 1;
                    //MANCATA CONSECUTIVITA'-> NON SALVO ORA, SALVO DOPO AVER GIFTATO
                    GiveDailyGift(DailyGiftGemsStep * DailyGiftMultiplier, DailyGiftMultiplier);
                    hasDailyGiftBeenGiven = 1;                   
                }
                else
                {
                    GiveDailyGift(DailyGiftGemsStep * DailyGiftMultiplier, DailyGiftMultiplier);
                    hasDailyGiftBeenGiven = 1;                 
                    DailyGiftMultiplier++;
                }
                SaveData();

            }

        }
        
    }

    /// <summary>
    /// IDArray holds the gift kind at [0] (0 for daily, 1 for static), the gem amount at [1] and
    /// the multiplier at [2].
    /// </summary>
    public void GiveDailyGift(int gems,int multiplier)
    {
        ContentAvailableItem mNewContentAvailableItem = new ContentAvailableItem();
        mNewContentAvailableItem.type = ContentAvailableType.GemGiftBox;///ASSEGNAZIONE TIPO MESSAGGIO
        mNewContentAvailableItem.IDArray = new int[3];
        mNewContentAvailableItem.IDArray[0] = 0;///TIPO GIFT(0 DailyGift/1 StaticGift)
        mNewContentAvailableItem.IDArray[1] = gems;///VALORE OFFERTO IN GEMMA
        mNewContentAvailableItem.IDArray[2] = multiplier;///MULTIPLIER
        mNewContentAvailableItem.Content_Params = string.Empty;
        NewContentsAvailableGeneralManager.current.AddContentAvailable(mNewContentAvailableItem);///AGGIUNGE IL CONTENUTO PER IL DISPLAY DELLA NOTICE
    }

    public void CollectDailyGift()
    {
        Debug.Log("DailyGift Collected!");
    }

    public void CollectStaticGift()
    {
    }

    /// <summary>
    /// An empty message falls back to the fixed string newGiftAvailableDescription; a null message
    /// does not equal string.Empty, so it is stored as null.
    /// </summary>
    public void GiveStaticGift(int gems, string message = "")
    {
        ContentAvailableItem mNewContentAvailableItem = new ContentAvailableItem();
        mNewContentAvailableItem.type = ContentAvailableType.GemGiftBox;///ASSEGNAZIONE TIPO MESSAGGIO
        mNewContentAvailableItem.IDArray = new int[3];
        mNewContentAvailableItem.IDArray[0] = 1;///TIPO GIFT(0 DailyGift/1 StaticGift)
        mNewContentAvailableItem.IDArray[1] = gems;///VALORE OFFERTO IN GEMMA
        mNewContentAvailableItem.IDArray[2] = 0;///MONTIPLYER/UNUSEDHERE
        if (message == string.Empty)
            mNewContentAvailableItem.Content_Params = "newGiftAvailableDescription";
        else
            mNewContentAvailableItem.Content_Params = message;
        NewContentsAvailableGeneralManager.current.AddContentAvailable(mNewContentAvailableItem);///AGGIUNGE IL CONTENUTO PER IL DISPLAY DELLA NOTICE
    }

    /// <summary>
    /// Returns now minus (last gift time plus interval): negative while waiting, positive by how
    /// long the gift has been due. Example: last gift at 10:00 with a 1-minute interval gives -30 s
    /// at 10:00:30 and +90 s at 10:02:30.
    /// </summary>
    public System.TimeSpan GetRemainingTime()
    {
        remainigTimeBeforeGiftisCollectable = System.DateTime.UtcNow.Subtract(DateTimeLastDailyGiftGet.Add(DailyGiftInterval));
        return remainigTimeBeforeGiftisCollectable;
    }

    public Texture GetGiftBoxTexture()
    {
        return GiftBoxIcon;
    }



    private void SaveData()
    {
        // The date is stored as its ToBinary value in text form, which keeps the UTC kind when
        // LoadData restores it.
        PlayerPrefs.SetString(GiftStringIDPrefix + "DateTimeLastDailyGiftGet", DateTimeLastDailyGiftGet.ToBinary().ToString());
        PlayerPrefs.SetInt(GiftStringIDPrefix + "DailyGiftGemsStep", DailyGiftGemsStep);
        PlayerPrefs.SetInt(GiftStringIDPrefix + "DailyGiftMultiplier", DailyGiftMultiplier);
        PlayerPrefs.SetInt(GiftStringIDPrefix + "hasDailyGiftBeenGiven", hasDailyGiftBeenGiven);
        PlayerPrefs.SetInt(GiftStringIDPrefix + "DailyGiftTotalMinutesInterval", DailyGiftTotalMinutesInterval);
        PlayerPrefs.SetInt(GiftStringIDPrefix + "GiftExpireTimeTotalMinutes", GiftExpireTimeTotalMinutes);
    }

    private void LoadData()
    {
        DailyGiftGemsStep = PlayerPrefs.GetInt(GiftStringIDPrefix + "DailyGiftGemsStep", DailyGiftGemsStep);
        // With no saved date the default is the current time, so on first launch the day
        // difference is 0 and no gift is given.
        var binaryTime = System.Convert.ToInt64(PlayerPrefs.GetString(GiftStringIDPrefix + "DateTimeLastDailyGiftGet", System.DateTime.UtcNow.ToBinary().ToString()));
        DateTimeLastDailyGiftGet = System.DateTime.FromBinary(binaryTime);
        DailyGiftMultiplier = PlayerPrefs.GetInt(GiftStringIDPrefix + "DailyGiftMultiplier", 1);
        hasDailyGiftBeenGiven = PlayerPrefs.GetInt(GiftStringIDPrefix + "hasDailyGiftBeenGiven", 0);
        DailyGiftTotalMinutesInterval = PlayerPrefs.GetInt(GiftStringIDPrefix + "DailyGiftTotalMinutesInterval", DailyGiftTotalMinutesInterval);
        // TimeSpan(0, minutes, 0) accepts minute counts above 59 and carries them over, so 14400
        // minutes becomes 10 days.
        DailyGiftInterval = new System.TimeSpan(0, DailyGiftTotalMinutesInterval, 0);
        GiftExpireTimeTotalMinutes = PlayerPrefs.GetInt(GiftStringIDPrefix + "GiftExpireTimeTotalMinutes", GiftExpireTimeTotalMinutes);
        GiftExpireTime = new System.TimeSpan(0, GiftExpireTimeTotalMinutes,0);
    }

    public void UseRemoteSettingsToUpdateParameters(int newDailyGiftGemsStep,int newDailyGiftTotalMinutesInterval,int newGiftExpireTimeTotalMinutes)
    {
        Debug.LogWarning("GiftsManager UseRemoteSettingsToUpdateParameters");
        // Loading first refreshes the date, multiplier and flag, so SaveData writes them back
        // unchanged next to the new values; the second LoadData rebuilds the TimeSpans from the
        // new minute counts.
        LoadData();
        DailyGiftGemsStep = newDailyGiftGemsStep;
        DailyGiftTotalMinutesInterval = newDailyGiftTotalMinutesInterval;
        GiftExpireTimeTotalMinutes = newGiftExpireTimeTotalMinutes;
        SaveData();
        LoadData();
    }

    void OnApplicationPause(bool pause)
    {
        Debug.Log("GiftsManager - OnApplicationPause CheckAndGetRealDailyGift pause:" + pause);
        if (!pause)
        {
            // When the app returns to the foreground, the calendar check runs three seconds later,
            // so a new UTC day that began during the pause can still earn a gift.
            Invoke("CheckAndGetRealDailyGift", 3f);
        }
    }

    private IEnumerator CheckForDailyGiftCycle()
    {
        isCycleRunning = true;
        while (hasDailyGiftBeenGiven != 1)
        {
            GetDailyGift();
            System.TimeSpan WaitTimeUntilNextDailyGift = GetRemainingTime();
            double SecondsToWait = (WaitTimeUntilNextDailyGift.TotalSeconds > 6000) ? 6000 : WaitTimeUntilNextDailyGift.TotalSeconds;
            Debug.Log("GiftsManager - CheckForDailyGiftCycle | SecondosTowait:" + SecondsToWait);
            yield return new WaitForSecondsRealtime(Mathf.Abs((float)SecondsToWait) + 1);           
        }
        isCycleRunning = false;
        yield return null;
    }

    private void CheckAndGetRealDailyGift()
    {
        if (!checkingDailyGift)
        {
            checkingDailyGift = true;
            LoadData();
            System.DateTime timeNow = System.DateTime.UtcNow;
            double DaysElapsedSinceLastDailyGiftGetTaken = 0;
            // Counts calendar days in UTC, not 24-hour spans: within one year it uses the
            // DayOfYear difference, across years the difference of the dates. Example: last gift
            // on 31 December and now 1 January gives 1.
            if (timeNow.Year == DateTimeLastDailyGiftGet.Year)
            {
                DaysElapsedSinceLastDailyGiftGetTaken = (timeNow.DayOfYear - DateTimeLastDailyGiftGet.DayOfYear);
            }
            else
            {
                DaysElapsedSinceLastDailyGiftGetTaken = (timeNow.Date - DateTimeLastDailyGiftGet.Date).Days;
            }
            Debug.Log("GIFT MANAGER ELAPSED DAYS:" + DaysElapsedSinceLastDailyGiftGetTaken + " Now.DayOfYear:" + timeNow.DayOfYear + " DateTimeLastDailyGiftGet.DayOfYear:" + DateTimeLastDailyGiftGet.DayOfYear);
            // Each missed day lowers the multiplier by one, down to 1 at least. Example:
            // multiplier 5, last gift on day 100 and now day 103 gives 3 elapsed days, so 5 - 2 =
            // 3, and a step of 10 gives 30 gems.
            if ((DaysElapsedSinceLastDailyGiftGetTaken) > 1)//SALTO n giorni-> RESET MULTIPLIER BONUS RATE
            {
                DailyGiftMultiplier = DailyGiftMultiplier - (int)(DaysElapsedSinceLastDailyGiftGetTaken - 1);
                if (DailyGiftMultiplier <= 0)
                    DailyGiftMultiplier = 1;

            }
            else if (DaysElapsedSinceLastDailyGiftGetTaken == 1)//giorno successivo -> INCREMENT MULTIPLIER
            {
                // On the next calendar day the streak grows by one before the gift is paid.
                DailyGiftMultiplier++;

            }
            else
            {
                // The same day, or a saved date in the future, gives no gift and saves nothing.
                checkingDailyGift = false;
                return;//-> NESSUN DAILY GIFT!
            }
            GiveDailyGift(DailyGiftGemsStep * DailyGiftMultiplier, DailyGiftMultiplier);
            // The date is updated and saved only after a gift, so the next check counts from this
            // grant.
            DateTimeLastDailyGiftGet = System.DateTime.UtcNow;
            SaveData();
        }
        checkingDailyGift = false;
        
    }

}
