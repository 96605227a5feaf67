/*
 * Runs a mission as ordered stages, polling the current one each frame and activating the next on
 * completion; after the last, it clears the panel and opens the exit portal after a delay.
 */
using UnityEngine;

public class BasicMission : MonoBehaviour
{
	[SerializeField] private string _name;
	[SerializeField] private MissionStage[] _stages;
	private int _id;
	
	private System.Collections.IEnumerator OpenPortalAfterDelay( float delay )
	{
		yield return new WaitForSeconds( delay );
		MissionPanel.Instance.SetDescription( "Enter Portal When Ready" );
		Map.Instance.ExitPortal.Open( false );
	}
	
	protected void Start()
	{
		MissionPanel.Instance.Show();
		MissionPanel.Instance.SetName( _name );
		_stages[_id].Activate();
	}
	
	protected void Update()
	{
		_stages[_id].Process();
		if( _stages[_id].IsComplete )
		{
			_id++;
			if( _id < _stages.Length )
			{
				_stages[_id].Activate();
			}
			else
			{
				Bralerix.SimpleSounds.Instance.Play( "sfx_win", 0.5f );
				MissionPanel.Instance.SetDescription( string.Empty );
				MissionPanel.Instance.SetStatus( string.Empty );
				StartCoroutine( OpenPortalAfterDelay( 3f ) );
				// Disabling stops Update, so the past-the-end index is never read again, while the
				// started coroutine keeps running.
				this.enabled = false;
			}
		}
	}
}
