/*
 * Animates one water drop image. The image starts invisible. After hzTime seconds of idling, it is
 * reset to the anchor, shown, and moved 300 units down over 0.3 seconds by LeanTween; it is then
 * hidden and the timer restarts. Disabling the object cancels its tweens and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HairSalonDropWaterControl : MonoBehaviour
{
	public Image img;
	public RectTransform imgRect;

	/// <summary>
	/// 间隔时间
	/// </summary>
	public float hzTime;
	private float hasTime;

	private bool running;

	private void Awake()
	{
		Color c = Color.white;
		c.a = 0;
		img.color = c;
	}

	private void Update()
	{
		if (!running)
		{
			hasTime += Time.deltaTime;
			if (hasTime >= hzTime)
			{
				beginRun();
			}
		}
	}

	private void OnDisable()
	{
		LeanTween.cancel(this.gameObject);
		DestroyObject(this.gameObject);
	}

	public void beginRun()
	{
		imgRect.anchoredPosition = Vector2.zero;
		img.color = Color.white;
		LeanTween.move(imgRect, new Vector3(0, -300, 0), 0.3f).setOnComplete(runEnd);
		running = true;
	}

	private void runEnd()
	{
		Color c = Color.white;
		c.a = 0;
		img.color = c;
		running = false;
		hasTime = 0; 
	}
}
