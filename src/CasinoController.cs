/*
 * Runs a slot machine whose center row holds five symbols, paid for with AchievementsManager gold.
 * Show opens the panel and gathers the scene's barrels. PlayButton charges the current rate and
 * spins them. A coroutine then waits out the longest spin, reads the row and pays out for repeated
 * numbers. Win and Lost keep a running session total and raise events for the UI. GetBonus grants
 * daily gold based on a date stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;

public class CasinoController : MonoBehaviour {

    public RectTransform casinoPanel;
    BarrelElement[] allElements;
    Barrel[] barrels;
    public int startRate;
    public int minRate;
    public int maxRate;
    int rate;
    float timeToCheck = 0f;

    public AudioClip startSound, rollSound, errorSound, wonSound, lostSound;
    public static CasinoController Instance;
    public event Action<int, int> OnWonMoney, OnLostMoney;
    public event Action OnEnterCasino, OnLeaveCasino, StartGame, EndGame;
    public event Action<int> OnChangeRate;
    public bool debug;
    int winMoney;
    int[] centerElementsNumbers = new int[5];

    string winMessage = "You win money";
    string lostMessage = "You lost money";
    string adsMessage = "Do you want increase win?";

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        rate = startRate;
        // Seeding a past date lets the first GetBonus call grant the bonus.
        if (!PlayerPrefs.HasKey("BonusDate"))
        {
            PlayerPrefs.SetString("BonusDate", "2014-01-01");
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    IEnumerator _checkElements(float time)
    {
        // Waits in unscaled real time, half a second past the longest play time, before reading
        // the row.
        yield return new WaitForSecondsRealtime(time+0.5f);
        BarrelElement[] centerElements = new BarrelElement[5];
        int i = 0;
        foreach (var be in allElements)
        {
            // Elements at a local y of exactly 0 form the center row; five are expected, matching
            // the array size, and each name must parse as an integer.
            if(be.transform.localPosition.y == 0)
            {
                centerElements[i] = be;
                i++;
            }
        }
        i = 0;
        foreach (var be in centerElements)
        {
            centerElementsNumbers[i] = int.Parse(be.name);
            i++;
        }

        // Each group of equal numbers pays separately, by size: 2 pays 1.5x (integer division, so
        // rate 25 gives 37), 3 pays 2x, 4 pays 5x and 5 pays 20x. Unmatched numbers play the lost
        // sound. For example, 3,3,7,7,1 at rate 100 pays 150 twice and plays the lost sound once.
        var groups = centerElementsNumbers.GroupBy(v => v);
        foreach (var group in groups)
        {
            int winRate = 0;
            if (group.Count() == 2)
            {
                winRate = rate + rate/2;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (group.Count() == 3)
            {
                winRate = rate * 2;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (group.Count() == 4)
            {
                winRate = rate * 5;
                SoundPlayer.Instance.Play(wonSound);
            }
            else if (group.Count() == 5)
            {
                winRate = rate * 20;
                SoundPlayer.Instance.Play(wonSound);
            }
            else
            {
                SoundPlayer.Instance.Play(lostSound);
            }

            if(winRate > 0)
            {
                Win(winRate);
            }
        }

        if(EndGame != null)
        {
            EndGame();
        }

        yield return null;
    }

    public void CheckElements(float time)
    {
        if (StartGame != null)
        {
            StartGame();
        }
        SoundPlayer.Instance.Play(startSound);
        SoundPlayer.Instance.Play(rollSound);
        StartCoroutine(_checkElements(time));      
    }

    public void Show()
    {        
        casinoPanel.gameObject.SetActive(true);
        winMoney = 0;
        if(OnEnterCasino != null)
        {
            OnEnterCasino();
        }
        // The barrels are looked up only here, so PlayButton needs Show to have run first.
        barrels = FindObjectsOfType<Barrel>();
        allElements = FindObjectsOfType<BarrelElement>();     
    }

    public void Close()
    {
        casinoPanel.gameObject.SetActive(false);
        if (OnLeaveCasino != null)
        {
            OnLeaveCasino();
        }
    }

    public void AddRate()
    {
        // Rate moves in steps of 25 within minRate..maxRate. A step that would leave the range is
        // ignored, yet OnChangeRate still fires; for example, rate 490 with maxRate 500 stays at
        // 490.
        if(rate + 25 <= maxRate)
        {
            rate += 25;
        }

        if (OnChangeRate != null)
        {
            OnChangeRate(rate);
        }
    }

    public void RemoveRate()
    {
        if(rate - 25 >= minRate)
        {
            rate -= 25;
        }
        if (OnChangeRate != null)
        {
            OnChangeRate(rate);
        }
    }

    public void GetBonus()
    {
        // Rebuilding the date as yyyy-MM-dd and parsing it drops the time of day. As a result,
        // only a stored date from an earlier calendar day passes the check.
        string date = string.Format("{0:D4}-{1:D2}-{2:D2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        DateTime current = DateTime.Parse(date);
        if (DateTime.Parse(PlayerPrefs.GetString("BonusDate")) < current)
        {
            AchievementsManager.AddGold(500);
            string dateToSave = string.Format("{0:D4}-{1:D2}-{2:D2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            PlayerPrefs.SetString("BonusDate", dateToSave);
        }
        
    }

    public void Lost(int lost)
    {
        AchievementsManager.RemoveGold(lost);
        // winMoney is the net result of this visit and goes negative after each paid spin.
        winMoney -= lost;
        if(OnLostMoney != null)
        {
            OnLostMoney(lost, winMoney);
        }
    }

    public void Win(int win, bool increased = false)
    {
        AchievementsManager.AddGold(win);
        winMoney += win;
        if (OnWonMoney != null)
        {
            OnWonMoney(win, winMoney);
        }
        UINotification.ShowNotification(null, XLocalization.Get(winMessage) + ": " + win, 3, true, null, UINotificationParameters.TopSmall);
        // Accepting the rewarded video calls Win again with the same amount, adding it a second
        // time. The true flag stops that call from offering again.
        if (!increased)
        {
            DialogWindow.Show(XLocalization.Get(adsMessage), () =>
            {
                AdsManager.Instance.ShowRewardedVideo(() =>
                {
                    Win(win, true);
                });

            });
        }
    }

    public void PlayButton()
    {
        if(debug && AchievementsManager.CurrentGold < 100)
        {
            AchievementsManager.AddGold(500);
        }
        if (AchievementsManager.CurrentGold < rate)
        {
            SoundPlayer.Instance.Play(errorSound);
            return;
        }
		        
        Lost(rate);

        float waitTime = 0;
        // The longest value returned by Barrel.Play decides how long to wait before the row is
        // checked.
        foreach (var b in barrels)
        {
            float playtime = b.Play();
            if(playtime > waitTime)
            {
                waitTime = playtime;
            }
        }
        CheckElements(waitTime);
    }
}
