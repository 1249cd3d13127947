using UnityEngine;

public class GProgressBar : MonoBehaviour
{
	public EasyMotion2D.SpriteAnimation progressBarAnimation;
	
	void Awake()
	{
		progressBarAnimation = GetComponent<EasyMotion2D.SpriteAnimation>();
	}
	
	void Start()
	{
		ResetToStart();
	}
	
	/// <summary>
	/// The bar is shown by scrubbing the "progress" clip backwards, so Progress 1 sits at clip time
	/// 0.
	/// </summary>
	public void ResetToStart()
	{
		// Stops the progress bar animation and sets the animation's state to appear as if it was just at the end of the animation - all values are at their maximum.  We can then start playing
		// the animation in reverse to make the progress bar empty.
		progressBarAnimation.Stop();
		Progress = 1;
		progressBarAnimation.smoothAnimation = false;
	}
	
	public float Progress {
		set {
			// Clamped to 0..1 and inverted, so 0.25 becomes normalized time 0.75. Progress 1 plays
			// the "empty" clip and progress 0 plays "full". Values in between scrub "progress".
			value = 1 - Mathf.Clamp01(value);
			if (value == 0) {
				progressBarAnimation.Play("empty");
			} else if (value == 1) {
				progressBarAnimation.Play("full");
			} else {
				// Playing and then pausing holds the clip still, so normalizedTime alone sets the
				// frame.
				if (!progressBarAnimation.IsPlaying("progress")) {
					progressBarAnimation.Play("progress");
					progressBarAnimation.Pause("progress");
				}
				
				progressBarAnimation["progress"].normalizedTime = value;
			}
		}
	}
}
