/*
 * Shows a defend mission on the mission panel and, each frame, updates the count of target nodes
 * still present; when none remain it latches complete and opens the exit portal once.
 */
using UnityEngine;

public class DefendMission : MonoBehaviour
{
	public GameObject[] _targetNodes;
	public string _name = "Defend Node";
	public string _description = "Build Secure Perimeter";
	public int _buildTargetCount = 4;
	
	private bool _isComplete;
	
	public string _status { get { return ( _remainingNodes > 0 ) ? _remainingNodes.ToString() + " Nodes Remaining" : "Mission Complete"; } }
	public int _remainingNodes {
		get {
			var sum = 0;
			for( int i = 0; i < _targetNodes.Length; ++i )
			{
				// Destroyed Unity objects compare equal to null, so only surviving nodes count;
				// for example, 4 entries with 1 destroyed gives 3.
				if( _targetNodes[i] != null )
				{
					sum++;
				}
			}
			return sum;
		}
	}
	
	public void Start()
	{
		MissionPanel.Instance.Show();
		MissionPanel.Instance.SetName( _name );
		MissionPanel.Instance.SetDescription( _description );
		MissionPanel.Instance.SetStatus( _status );
	}
	
	protected void Update()
	{
		if( _isComplete )
		{
			return;
		}
		MissionPanel.Instance.SetStatus( _status );
		if( _remainingNodes == 0 )
		{
			_isComplete = true;
			MissionPanel.Instance.SetDescription( "Enter Portal When Ready" );
			MissionPanel.Instance.SetStatus( string.Empty );
			Map.Instance.ExitPortal.Open( false );
		}
	}
}
