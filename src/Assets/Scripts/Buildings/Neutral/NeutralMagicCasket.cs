/*
 * A neutral building Aerin opens at no cost after only a 0.1-second delay. Finishing raises Level
 * and shows the "info.MagicCasket" info table. If the tutorial is showing at step "ShowL02_a", it
 * also starts the tutorial's ShowL02_2 coroutine.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NeutralMagicCasket : Building , INeutral {
    public override void Initialize()
    {
        Level = 0;
		AccessLevels = new int[2]{0,1};
    }

    public override void AerinReached()
    {
        base.AerinReached();
        Aerin aerin = UnitsController.instance.MyAerin;
        aerin.CurrentState = Aerin.UnitState.Speak;
        StartCoroutine(ReturnAfterWork());
    }

    public override IEnumerator ReturnAfterWork()
    {
        yield return new WaitForSeconds(0.1f);
        AerinFinished();
    }

    public override void AerinFinished()
    {
        base.AerinFinished();
        Level++;
		iUI.instance.ShowInfoTable("info.MagicCasket");
		if (Tutorial.instance.show && Tutorial.instance.current == "ShowL02_a")
			StartCoroutine(Tutorial.instance.ShowL02_2());
    }
    
    public override int[] NeedToUpgrade(){
		return new int[4]{0,0,0,0};
    }
}
