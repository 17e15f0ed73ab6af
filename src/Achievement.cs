/*
 * Stores one achievement's star thresholds and rewards, with progress read lazily from PlayerPrefs
 * under a key built from id. Claiming writes -2 into that same saved integer, so one value holds
 * both progress and claimed state.
 */
using UnityEngine;

public class Achievement
{
    public int id;
    public int oneStar;
    public int twoStars;
    public int threeStars;
    public string name;
    public string description;
    public int rewardDiamonds;
    public int rewardCoins;

    /// <summary>
    /// -1 means the saved value has not been read yet; the getter goes to PlayerPrefs only while
    /// this holds.
    /// </summary>
    private int _progress = -1;

    public int Progress
    {
		get
		{
			if(_progress == -1)
			{
				_progress = PlayerPrefs.GetInt(string.Format("Achievement_{0}", id), 0);
			}

			return _progress;
		}
		set 
		{
			_progress = value;
			PlayerPrefs.SetInt(string.Format("Achievement_{0}", id), _progress);
		}
    }

    public bool CanBeClaimed
    {
        get
        {
			return (Progress >= oneStar || Progress >= twoStars || Progress >= threeStars) && !IsClaimed;
        }
    }

    public bool IsClaimed
    {
        get
        {
            return Progress == -2;
        }
        set
        {
            if(value == true)
            {
                // Assigning false does nothing, so a claim cannot be cleared through this setter.
                Progress = -2;
            }
        }
    }

    public int UnlockedStars
    {
        get
        {
            // Thresholds are tested from highest down, e.g. thresholds 10/20/30 with progress 25
            // give 2 stars.
            if (Progress >= threeStars)
            {
                return 3;
            }
            else if (Progress >= twoStars)
            {
                return 2;
            }
            else if (Progress >= oneStar)
            {
                return 1;
            }

            return 0;
        }
    }
}
