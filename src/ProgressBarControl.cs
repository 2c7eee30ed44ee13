/*
 * Keeps a progress bar over a 3D model and animates its star percentage. LateUpdate projects
 * flowTransform through the model camera to the screen, then into UI-camera world space, and adds
 * an offset. The y part of that offset is scaled by how the model's depth compares with its depth
 * when flowTransform was assigned. setProgressPrecent tweens the fill for 0.5 s through
 * updateImage, writes the count text, then dispatches ProgressBarSignal with the new percent.
 * updateStatus sets the fill at once, with no tween and no signal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

using TabTale;
using Game;

/// <summary>
/// Progress bar that follows a model transform and animates star progress.
/// </summary>
public class ProgressBarControl : GameView
{
    #region prop

    public Camera mUICamera;
    private Transform _flowTransform;
    /// <summary>
    /// Reference depth taken when flowTransform is assigned; the current depth is compared with it
    /// to scale the offset.
    /// </summary>
    private float distance;

    #endregion
    public Camera mModelCamera;

    #region prop
    private int mprecent;
    #endregion

    public Image ProgressMainImage;
    public Vector3 offerset;

    [SerializeField]
    private Text progressNum;
    [SerializeField]
    private GameObject fullEffect;

    #region PROP

    public Transform flowTransform
    {
        get
        {
            return this._flowTransform;
        }
        // mModelCamera must be assigned before this setter runs, since the reference distance is
        // read from it.
        set
        {
            this._flowTransform = value;
            if (value != null)
            {
                //设置距离
                distance = Mathf.Abs(mModelCamera.transform.position.z - _flowTransform.position.z);
            }
        }
    }

    public int progressPrecent
    {
        get
        {
            return mprecent;
        }
        set
        {
            mprecent = value;
        }
    }

    #endregion

    [Inject]
    public ProgressBarSignal progressBarSignal
    {
        get;
        set;
    }

    [Inject]
    public GameRecordStateModel recordStateModel
    {
        get;
        set;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
    }

    void LateUpdate()
    {
        if (this.flowTransform == null)
        {
            return;
        }
        UpdateProgerssBarPos();
    }

    protected override void Start()
    {
        base.Start();
        ShowFullAnim(false);
    }

    private void UpdateProgerssBarPos()
    {
        Vector3 tempVec3ModelScene = mModelCamera.WorldToScreenPoint(flowTransform.position);
        //得到屏幕坐标中的世界坐标
        Vector3 tempVec3UIScene = mUICamera.ScreenToWorldPoint(tempVec3ModelScene);

        //计算距离
        float newDistance = Mathf.Abs(mModelCamera.transform.position.z - _flowTransform.position.z);

        //计算放缩的比例
        float scale = this.distance / newDistance;

        Vector3 scaledOffset = new Vector3(this.offerset.x, this.offerset.y * scale, this.offerset.z);

        this.transform.position = tempVec3UIScene + scaledOffset;
    }

    /// <summary>
    /// Sets the progress precent.
    /// </summary>
    /// <param name="precent">Precent.</param>
    public void setProgressPrecent(int precent)
    {
        // Stops an earlier fill, so only the newest one dispatches and stores its percent.
        this.StopAllCoroutines();
        this.StartCoroutine(progressBarAnim(precent));
    }
    public void UpdateProgeress()
    {
        setProgressPrecent(GetProressPrecent());
    }

    IEnumerator progressBarAnim(int precent)
    {
        // Percent is converted to a 0–1 fill; 40 gives 0.4.
        float curAmount = (float)this.progressPrecent/100;
        float targetAmount = (float)precent/ 100;

        // Cancelling first keeps an earlier tween from fighting the new one over the fill.
        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, updateImage, curAmount, targetAmount, 0.5f);
 
        progressNum.text = string.Format("{0}/{1}", recordStateModel.currentStar, recordStateModel.maxStar);
        yield return new WaitForSeconds(.5f);
        // The signal waits the full tween time, so listeners see the percent once the bar has
        // finished moving.
        this.progressBarSignal.Dispatch(precent);
		progressPrecent = precent;
    }

    public void ShowFullAnim(bool show)
    {
        if (fullEffect == null)
        {
            return;
        }
        if (show)
        {
            // The full effect can only be switched on at 100 percent or more; hiding always works.
            if (progressPrecent < 100)
            {
                return;
            }
            fullEffect.SetActive(show);
        }
        else
        {
            fullEffect.SetActive(show);
        }
    }

	public void updateImage(float value)
	{
		ProgressMainImage.fillAmount = value;
		// Keeping the percent in step with each tween frame lets an interrupted fill start the
		// next one from where the bar actually is.
		progressPrecent = (int)(value*100);
	}

    public int GetProressPrecent()
    {
        // maxStar must be positive; the result is truncated, so 2 of 3 stars gives 66.
        return (int)((float)recordStateModel.currentStar / recordStateModel.maxStar * 100);
    }

    public void updateStatus(int pCurNum, int pMaxNum)
    {
        progressNum.text = string.Format("{0}/{1}", pCurNum, pMaxNum);
        var targetPercent = (float)pCurNum / pMaxNum;
        ProgressMainImage.fillAmount = targetPercent;
        progressPrecent = (int)(targetPercent * 100);
    }

    /// <summary>
    /// Same animation as the percent overload, but the percent is computed from the counts and the
    /// text shows those counts rather than the model's.
    /// </summary>
    public void setProgressPrecent(int pCurNum, int pMaxNum)
    {
        this.StopAllCoroutines();
        this.StartCoroutine(progressBarAnimByNum(pCurNum, pMaxNum));
    }

    IEnumerator progressBarAnimByNum(int pCurNum, int pMaxNum)
    {
        int precent = (int)((float)pCurNum / pMaxNum * 100);
        float curAmount = (float)this.progressPrecent / 100;
        float targetAmount = (float)precent / 100;

        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, updateImage, curAmount, targetAmount, 0.5f);

        progressNum.text = string.Format("{0}/{1}", pCurNum, pMaxNum);
        yield return new WaitForSeconds(.5f);
        this.progressBarSignal.Dispatch(precent);
        progressPrecent = precent;
    }
}
