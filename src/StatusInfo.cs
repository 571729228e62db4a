/*
 * Status bar that redraws the player's name, gems, happer, rank and stamina from DataManager every
 * frame, with both currency buttons opening the Shop scene. Start initialises DataManager and asks
 * DialogRequest for a version check. The stamina shown is estimated locally from the server's
 * full-recovery time, the per-point recovery interval and the current clock, so the bar and
 * countdown move without new requests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StatusInfo : MonoBehaviour 
{
    /// <summary>
    /// Display caps; larger values are shown as 99,999,999.
    /// </summary>
    private const int MAX_DIGIT_GEM = 99999999;
    private const int MAX_DIGIT_HAPPER = 99999999;

    public static float FinishTimeStamina;
    public static float RecoverTimeStamina;
    public static int ShowStamina;

    private Text TextName;
    private Text TextGem;
    private Text TextHapper;
    private Text TextLv;
    private Image ImageStaminaBar;
    private Text TextStamina;
    private Text TextStaminaTime;

    private Button ButtonGem;
    private Button ButtonHapper;

    private void Awake()
    {
        this.TextName = this.transform.FindChild("TextName").GetComponent<Text>();
        this.TextGem = this.transform.FindChild("TextGem").GetComponent<Text>();
        this.TextHapper = this.transform.FindChild("TextHapper").GetComponent<Text>();
        this.TextLv = this.transform.FindChild("TextLv").GetComponent<Text>();
        this.ImageStaminaBar = this.transform.FindChild("ImageStaminaBar").GetComponent<Image>();
        this.TextStamina = this.transform.FindChild("TextStamina").GetComponent<Text>();
        this.TextStaminaTime = this.transform.FindChild("TextStaminaTime").GetComponent<Text>();

        this.ButtonGem = this.transform.FindChild("ButtonGem").GetComponent<Button>();
        // A child without a Button gives null here, and that button is then left without a click
        // handler.
        if (this.ButtonGem != null)
        {
            this.ButtonGem.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                SceneManager.LoadScene("Shop");
            });
        }

        this.ButtonHapper = this.transform.FindChild("ButtonHapper").GetComponent<Button>();
        if (this.ButtonHapper != null)
        {
            this.ButtonHapper.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                SceneManager.LoadScene("Shop");
            });
        }
    }

    private void Start()
    {
        DataManager.Init();
		DialogRequest.instance.VersionCheckAppMaster(true);
    }

    private void Update()
    {
        if (this.TextName != null) { this.TextName.text = DataManager.mDataCore.name; }
        // {0:#,0} adds thousands separators, so 1234567 shows as 1,234,567.
        if (this.TextGem != null) { this.TextGem.text = string.Format("{0:#,0}", DataManager.mDataCore.gem > MAX_DIGIT_GEM ? MAX_DIGIT_GEM : DataManager.mDataCore.gem); }
        if (this.TextHapper != null) 
        { 
            this.TextHapper.text = string.Format("{0:#,0}", DataManager.mDataCore.happer > MAX_DIGIT_HAPPER ? MAX_DIGIT_HAPPER : DataManager.mDataCore.happer);
        }
        // {0,3} right-aligns the rank in three characters, so rank 5 shows as Lv. followed by two
        // spaces and 5.
        if (this.TextLv != null)  { this.TextLv.text = string.Format("Lv.{0,3}", DataManager.mDataCore.rank); }

        // スタミナ表示
        string timer = "00:00";
        long time = UnixTime.ToUnixTime(DateTime.Now);
        long recoverValue = 0;
        long showingStamina = 0;

        // Seconds until stamina is full, according to the server's finish time.
        long secondRemaining = DataManager.mDataCore.recovery_finish_time - time;

        // A finish time of 0, or one already reached, means full stamina and the timer shows @.
        if ( secondRemaining <= 0 || DataManager.mDataCore.recovery_finish_time == 0 )
        {
            timer = "@";
            showingStamina = DataManager.mDataCore.stamina_max;
        }
        else
        {
            // Example: max 10, stamina 4, interval 300 s, 1000 s remaining gives 1000 / 300 = 3;
            // the +1 counts the point in progress, so 10 - 4 - 4 = 2 points have come back and 6
            // is shown.
            recoverValue = secondRemaining / DataManager.mDataCore.recovery_time;
            recoverValue = DataManager.mDataCore.stamina_max - DataManager.mDataCore.stamina - ( recoverValue + 1 );
            showingStamina = DataManager.mDataCore.stamina + recoverValue;

            // Rounding can push the estimate to the maximum or past it, so it is clamped and the
            // timer switches to @.
            if (showingStamina >= DataManager.mDataCore.stamina_max)
            {
                timer = "@";
                showingStamina = DataManager.mDataCore.stamina_max;
            }
            else
            {
                // スタミナ更新
                secondRemaining %= DataManager.mDataCore.recovery_time;
                long minute = secondRemaining / 60;
                long second = secondRemaining % 60;
                timer = string.Format("{0:00}:{1:00}", minute, second);
            }
        }

        if (this.TextStaminaTime != null) { this.TextStaminaTime.text = timer; }

        // スタミナバー更新
        float f = (float)showingStamina / (float)DataManager.mDataCore.stamina_max;
        this.ImageStaminaBar.fillAmount = f;
        if (this.TextStamina != null)
        {
            this.TextStamina.text = showingStamina + "/" + DataManager.mDataCore.stamina_max;
        }
    }
}
