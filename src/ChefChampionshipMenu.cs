/*
 * Runs the screen shown when a chef championship ends. Show may offer a rewarded video through the
 * child watch-video holder. The WaitForJudges coroutine then plays the judges' animation and calls
 * GenerateLeaderBoardFood. That method makes one random roll that places the player first, second
 * or third, and copies the player's plate sprites from the delivery holders under the menu manager
 * into that row. It fills the other two rows with random rival plates and random localized names,
 * then stores the time, awards coins and saves progress. A watched video shortens the wait and
 * raises the odds of a higher place.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChefChampionshipMenu : Menu
{
    public Button btnContinue;
    public GameObject WaitingForJudgesHolder;
    public Animator LeaderboardAnimator;
    public Text txtName1, txtName2, txtName3;
    public Transform FirstDeliveryHolderPlace;
    public Transform FirstDeliverySideFoodHolderPlace;
    public Transform SecondDeliveryHolderPlace;
    public Transform SecondDeliverySideFoodHolderPlace;
    public Transform ThirdDeliveryHolderPlace;
    public Transform ThirdDeliverySideFoodHolderPlace;

    private LevelGenerator m_levelGenerator;
    private DataLoader m_dataLoader;
    private ChampionshipWatchVideoHolder m_watchVideoHolder;
    /// <summary>
    /// Holds localization keys, not display text. GetRandomName picks an index from 0 to 14, so
    /// this array needs at least 15 entries.
    /// </summary>
    private string[] girlNames = new string[] {
        "name_f_emma",
        "name_f_sophia",
        "name_f_madison",
        "name_f_zoey",
        "name_f_aubrey",
        "name_f_arianna",
        "name_f_hailey",
        "name_f_peyton",
        "name_f_alexis",
        "name_f_mackenzie",
        "name_f_kylie",
        "name_f_elena",
        "name_f_rachel",
        "name_f_vanessa",
        "name_f_jessica"
    };
    /// <summary>
    /// Holds localization keys indexed the same way as girlNames, so it also needs at least 15
    /// entries.
    /// </summary>
    private string[] boyNames = new string[] {
        "name_m_dylan",
        "name_m_james",
        "name_m_david",
        "name_m_liam",
        "name_m_daniel",
        "name_m_carter",
        "name_m_kevin",
        "name_m_brandon",
        "name_m_tyler",
        "name_m_justin",
        "name_m_steven",
        "name_m_patrick",
        "name_m_alan",
        "name_m_bradley",
        "name_m_derek"
    };

    internal override void Init (MenuManager mngr)
    {
        MenuType = eMenu.ChefChampionship;
        base.Init(mngr);

        // Passing true lets Unity find the holder even while it is inactive.
        m_watchVideoHolder = GetComponentInChildren<ChampionshipWatchVideoHolder> (true);
    }

    protected override void Awake()
    {
        base.Awake();

        // These singletons are cached once here and reused by GenerateLeaderBoardFood.
        m_levelGenerator = Singleton<LevelGenerator>.Instance;
        m_dataLoader = Singleton<DataLoader>.Instance;

        btnContinue.onClick.AddListener(OnClickContinue);
    }

    private void OnClickContinue()
    {
        Singleton<LevelGenerator>.Instance.StartLoadingSceneFromGameplay(eButtonIntent.Home);
    }

    internal override void Show ()
    {
        base.Show ();

        // When a rewarded video is ready, the judges start only after the player answers the
        // offer, and the callback reports whether the video was watched. Otherwise the wait starts
        // at once as not watched.
        if (Singleton<AdsManager>.Instance.RewardIsReady)
        {
            m_watchVideoHolder.Show(delegate(bool result) {
                StartCoroutine(WaitForJudges(result));
            });
        }
        else
        {
            StartCoroutine (WaitForJudges (false));
        }
    }
    IEnumerator WaitForJudges(bool videoWatched)
    {
        // The holder is activated half a second before its arriving animation plays.
        WaitingForJudgesHolder.SetActive (true);

        yield return new WaitForSeconds (0.5f);

        var anim = WaitingForJudgesHolder.GetComponent<Animator> ();
        anim.Play ("WaitingForJudgesArriving");

        // A watched video cuts the judging pause from 5 seconds to 1.
        var wait = videoWatched ? 1.0f : 5.0f;
        yield return new WaitForSeconds (wait);

        anim.Play ("WaitingForJudgesDeparting");

        // The leaderboard is filled as soon as the departing animation starts, without waiting for
        // it to finish.
        GenerateLeaderBoardFood(videoWatched);
    }

    internal void PlayLeaderboard(string anim)
    {
        // Plays the given state on the leaderboard animator by name.
        LeaderboardAnimator.Play (anim);
    }

    public void GenerateLeaderBoardFood(bool videoWatched)
    {
        // One roll in [0,1] is checked against two cumulative thresholds. Without the video, 0.6
        // and 0.85 give first 60%, second 25% and third 15%. With the video, 0.85 and 0.98 give
        // 85%, 13% and 2%. For example, a roll of 0.7 without the video lands in second place.
        float rand = UnityEngine.Random.Range(0f, 1f);

        var winningProbability = 0.6f;
        var secondProbability = 0.85f;
        if (videoWatched)
        {
            winningProbability = 0.85f;
            secondProbability = 0.98f;
        }

        // Each branch reassigns this: 500 coins for first, 100 for second and 50 for third.
        int coin = 500;

        // The player's finished plate is read from these holders. The copies below need at least
        // 10 ingredients and 4 side images in them, and at least that many children in each target
        // place.
        var dataForHolder = m_mngr.GetComponentInChildren<UIDeliveryHolder>();
        var dataForSideFood = m_mngr.GetComponentInChildren<UIDeliverySideFoodHolder>();

        if (rand <= winningProbability)
        {
            // The player's row always receives all 10 ingredient slots and 4 side-food slots.
            for (int i = 0; i < 10; i++)
            {
                FirstDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForHolder.ingredients[i].sprite;
            }
            for (int i = 0; i < 4; i++)
            {
                FirstDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForSideFood.images[i].sprite;
            }

            coin = 500;
            txtName1.text = Localizator.Get("name_you");
            txtName2.text = GetRandomName();
            txtName3.text = GetRandomName();

            // Unity's integer Range excludes the maximum, so each rival gets 5 to 8 ingredient
            // layers and 0 to 4 side foods.
            int numberOfIng2 = UnityEngine.Random.Range(5, 9);
            int numberOfIng3 = UnityEngine.Random.Range(5, 9);

            int numberOfSide2 = UnityEngine.Random.Range(0, 5);
            int numberOfSide3 = UnityEngine.Random.Range(0, 5);

            // A rival plate gets sprite 0 at child 0, random sprites 2 to 10 on children 1 to n-1,
            // and sprite 1 at child n. With n = 6 that fills children 0 to 6, and n = 8 needs a
            // ninth child.
            SecondDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];

            for (int i = 1; i < numberOfIng2; i++)
            {
                SecondDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            SecondDeliveryHolderPlace.GetChild(numberOfIng2).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide2; i++)
            {
                // Side foods are taken in order from the start of the sprite list, not at random.
                SecondDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }

            ThirdDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];

            for (int i = 1; i < numberOfIng3; i++)
            {
                ThirdDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            ThirdDeliveryHolderPlace.GetChild(numberOfIng3).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide3; i++)
            {
                ThirdDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }

        }
        else if (rand <= secondProbability)
        {
            // Second place fills the rows the same way, with the player's plate in the second row
            // and rivals in the first and third.
            for (int i = 0; i < 10; i++)
            {
                SecondDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForHolder.ingredients[i].sprite;
            }
            for (int i = 0; i < 4; i++)
            {
                SecondDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForSideFood.images[i].sprite;
            }

            coin = 100;
            txtName1.text = GetRandomName();
            txtName2.text = Localizator.Get("name_you");
            txtName3.text = GetRandomName();

            int numberOfIng1 = UnityEngine.Random.Range(5, 9);
            int numberOfIng3 = UnityEngine.Random.Range(5, 9);

            int numberOfSide1 = UnityEngine.Random.Range(0, 5);
            int numberOfSide3 = UnityEngine.Random.Range(0, 5);

            FirstDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];
            ThirdDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];

            for (int i = 1; i < numberOfIng1; i++)
            {
                FirstDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            FirstDeliveryHolderPlace.GetChild(numberOfIng1).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide1; i++)
            {
                FirstDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }

            for (int i = 1; i < numberOfIng3; i++)
            {
                ThirdDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            ThirdDeliveryHolderPlace.GetChild(numberOfIng3).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide3; i++)
            {
                ThirdDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }
        }
        else
        {
            // Third place puts the player's plate in the bottom row and rivals in the two rows
            // above.
            for (int i = 0; i < 10; i++)
            {
                ThirdDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForHolder.ingredients[i].sprite;
            }
            for (int i = 0; i < 4; i++)
            {
                ThirdDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = dataForSideFood.images[i].sprite;
            }



            coin = 50;
            txtName1.text = GetRandomName();
            txtName2.text = GetRandomName();
            txtName3.text = Localizator.Get("name_you");

            int numberOfIng1 = UnityEngine.Random.Range(5, 9);
            int numberOfIng2 = UnityEngine.Random.Range(5, 9);

            int numberOfSide1 = UnityEngine.Random.Range(0, 5);
            int numberOfSide2 = UnityEngine.Random.Range(0, 5);

            FirstDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];
            SecondDeliveryHolderPlace.GetChild(0).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[0];

            for (int i = 1; i < numberOfIng1; i++)
            {
                FirstDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            FirstDeliveryHolderPlace.GetChild(numberOfIng1).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide1; i++)
            {
                FirstDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }

            for (int i = 1; i < numberOfIng2; i++)
            {
                SecondDeliveryHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[UnityEngine.Random.Range(2, 11)];
            }

            SecondDeliveryHolderPlace.GetChild(numberOfIng2).GetComponent<Image>().sprite = m_levelGenerator.IngredientsSprites[1];

            for (int i = 0; i < numberOfSide2; i++)
            {
                SecondDeliverySideFoodHolderPlace.GetChild(i).GetComponent<Image>().sprite = m_levelGenerator.SideFoodSprites[i];
            }
        }

        // The time is stored as a local-format string. Coins are added before the single save
        // call, so both changes are saved together.
        m_dataLoader.UserProgress.ChefChampionshipLastTime = DateTime.Now.ToString();
        m_dataLoader.UserProgress.Coins += coin;
        m_dataLoader.SaveUserProgress(null);
    }

    private string GetRandomName()
    {
        // A 0 picks a boy's name and a 1 a girl's. The index runs from 0 to 14, so the two rival
        // names can repeat.
        int girlOrBoy = UnityEngine.Random.Range (0, 2);

        int randName = UnityEngine.Random.Range (0, 15);

        return Localizator.Get(girlOrBoy == 0 ? boyNames [randName] : girlNames [randName]);
    }
}
