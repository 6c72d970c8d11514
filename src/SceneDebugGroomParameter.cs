/*
 * A debug screen for tuning parameters that SaveManager stores. Start fills the input fields from
 * stored values. Enter parses every field, saves the values and returns to SceneDebugRoom. Default
 * deletes the stored values and reloads this scene, so the fields show whatever SaveManager
 * returns after deletion. Other buttons reset or top up item, costume and coin counts. The stage
 * buttons set SceneWorld.StageKind and then load the shop behind the loading overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneDebugGroomParameter : MonoBehaviour
{
	/// <summary>
	/// In each array, the element index is the index passed to SaveManager's load, save and delete
	/// calls.
	/// </summary>
	public InputField[] jumpPowers;
    public InputField[] moveSpeedLimits;
    public InputField[] acceleratingPower;
    public InputField[] joypadSensitives;
    public InputField[] panelSpeedLimit;
    /// <summary>
    /// These fields only display SceneWarmUp.info at the same index; OnClickEnter never saves them.
    /// </summary>
    public InputField[] infoNum;

    public InputField noDamageTime;

    // Use this for initialization
    void Start ()
    {
        this.LoadParameters();
    }

    public void OnClickEnter()
    {
        for(int i = 0; i < this.jumpPowers.Length; i++ ){
            // float.Parse throws on text that is not a number. Values saved before that field stay
            // saved, and the scene change does not happen.
            SaveManager.saveDebugGroomParameterJumpPower(i, float.Parse(this.jumpPowers[i].text));
        }
        for(int i = 0; i < this.moveSpeedLimits.Length; i++ ){
            SaveManager.saveDebugGroomParameterMoveSpeedLimit(i, float.Parse(this.moveSpeedLimits[i].text));
        }

        for(int i = 0; i < this.acceleratingPower.Length; i++ ){
            SaveManager.saveDebugGroomParameterMoveAcceleratingPower(i, float.Parse(this.acceleratingPower[i].text));
        }
        for(int i = 0; i < this.panelSpeedLimit.Length; i++ ){
            SaveManager.saveDebugGroomParameterArrowSpeedLimit(i, float.Parse(this.panelSpeedLimit[i].text));
        }
        // joypadSensitives needs at least two elements: element 0 holds the positive sensitivity
        // and element 1 the negative.
        SaveManager.saveDebugGroomParameterJoypadSensitivityPositive(float.Parse(this.joypadSensitives[0].text));
        SaveManager.saveDebugGroomParameterJoypadSensitivityNegative(float.Parse(this.joypadSensitives[1].text));
        SaveManager.saveDebugGroomParameterNoDamage(float.Parse(this.noDamageTime.text));
        
        Application.LoadLevel("SceneDebugRoom");
    }

    public void OnClickCancel()
    {
        Application.LoadLevel("SceneDebugRoom");
    }

    private void LoadParameters()
    {
        for (int i = 0; i < this.jumpPowers.Length; i++)
        {
            // Concatenating with "" converts the loaded float to text for the field.
            this.jumpPowers[i].text = "" + SaveManager.loadDebugGroomParameterJumpPower(i);
        }
        for (int i = 0; i < this.moveSpeedLimits.Length; i++)
        {
            this.moveSpeedLimits[i].text = "" + SaveManager.loadDebugGroomParameterMoveSpeedLimit(i);
        }


        for (int i = 0; i < this.acceleratingPower.Length; i++)
        {
            this.acceleratingPower[i].text = "" + SaveManager.loadDebugGroomParameterMoveAcceleratingPower(i);
        }
        for (int i = 0; i < this.panelSpeedLimit.Length; i++)
        {
            this.panelSpeedLimit[i].text = "" + SaveManager.loadDebugGroomParameterArrowSpeedLimit(i);
        }
        for (int i = 0; i < this.infoNum.Length; i++)
        {
            this.infoNum[i].text = "" + SceneWarmUp.info[i];
        }

        this.joypadSensitives[0].text = "" + SaveManager.loadDebugGroomParameterJoypadSensitivityPositive();
        this.joypadSensitives[1].text = "" + SaveManager.loadDebugGroomParameterJoypadSensitivityNegative();
        this.noDamageTime.text = "" + SaveManager.loadDebugGroomParameterNoDamage();
    }
    
    /// <summary>
    /// Clears the same keys that LoadParameters reads and OnClickEnter writes, using the same array
    /// lengths as index ranges.
    /// </summary>
    private void deleteParameters()
    {
        for (int i = 0; i < this.jumpPowers.Length; i++)
        {
            SaveManager.deleteDebugGroomParameterJumpPower(i);
        }
        for (int i = 0; i < this.moveSpeedLimits.Length; i++)
        {
            SaveManager.deleteDebugGroomParameterMoveSpeedLimit(i);
        }
        for (int i = 0; i < this.acceleratingPower.Length; i++)
        {
            SaveManager.deleteDebugGroomParameterMoveAcceleratingPower(i);
        }
        for (int i = 0; i < this.panelSpeedLimit.Length; i++)
        {
            SaveManager.deleteDebugGroomParameterArrowSpeedLimit(i);
        }

        SaveManager.deleteDebugGroomParameterJoypadSensitivityPositive();
        SaveManager.deleteDebugGroomParameterJoypadSensitivityNegative();
        SaveManager.deleteDebugGroomParameterNoDamage();
    }

    public void OnClickDefault()
    {
        this.deleteParameters();
        // Reloading the current level runs Start again, so LoadParameters refills the fields after
        // the deletion.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnClickCostumeReset()
    {
        SaveManager.deletAllGetCostume();
    }

    public void OnClickItemNumReset()
    {
        SaveManager.deletGetUpTDrink();
        SaveManager.deletHopupTimer();
        SaveManager.deletStand();
        SaveManager.deletCoinWorld();
    }
	public void OnClickItemNum90Reset()
	{
		SaveManager.saveGetUpTDrink02 ();
		SaveManager.saveGetHopupTimer02 ();
		SaveManager.saveGetStand02 ();
		SaveManager.saveGetCoinWorld02 ();
	}
    public void OnClickCoinGetReset()
    {
        // Adds 500000 coins through SaveManager.addCoinCount; it does not reset the count.
        SaveManager.addCoinCount(500000);
    }
    public void OnClickTobioShopGrassButton()
    {
        // The three stage buttons differ only in the StageKind they set (0, 1 or 2) before the
        // shop scene loads.
        SceneWorld.StageKind = 0;
        StartCoroutine(LoadSceneTobioShop());
    }
    public void OnClickTobioShopDesertButton()
    {
        SceneWorld.StageKind = 1;
        StartCoroutine(LoadSceneTobioShop());
    }
    public void OnClickTobioShopVolcanoButton()
    {
        SceneWorld.StageKind = 2;
        StartCoroutine(LoadSceneTobioShop());
    }

    private IEnumerator LoadSceneTobioShop()
    {
        NowLoadingSimple.Show();

        AsyncOperation asyncState = Application.LoadLevelAsync("SceneShop");
        asyncState.allowSceneActivation = false;

        // Progress holds at 0.9 until activation is allowed, so the loop yields one frame at a
        // time until then. The coroutine then waits 1 s and hides the overlay just before the
        // scene activates.
        while (asyncState.progress < 0.9f)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        asyncState.allowSceneActivation = true;
        NowLoadingSimple.Hide();
        yield return asyncState;
    }
}
