/*
 * Runs a mission whose goal is to remove every target node. Start fills in the mission panel.
 * Update refreshes the status each frame and opens the map's exit portal once no nodes remain.
 */
using UnityEngine;
using Bralerix;

public class SweepAndClearMission : MonoBehaviour
{
    public string _name = "Sweep And Clear";
    public string _description = "Find And Destroy All Target Nodes";
    public GameObject[] _targetNodes;

    private bool _isComplete;

    public string _status
    {
        get
        {
            if (_remainingNodes > 0)
            {
                return _remainingNodes.ToString() + " Nodes Remaining";
            }

            return "Mission Complete";
        }
    }

    public int _remainingNodes
    {
        get
        {
            int result = 0;
            // Destroyed Unity objects compare equal to null, so removed nodes drop out of the
            // count; e.g. 3 nodes with one destroyed gives 2.
            for (int i = 0; i < _targetNodes.Length; i++)
            {
                if (_targetNodes[i] != null)
                {
                    result++;
                }
            }

            return result;
        }
    }

    public void Start()
    {
        MissionPanel.Instance.Show();
        MissionPanel.Instance.SetName(_name);
        MissionPanel.Instance.SetDescription(_description);
        MissionPanel.Instance.SetStatus(_status);
    }

    protected void Update()
    {
        if (_isComplete)
        {
            return;
        }

        MissionPanel.Instance.SetStatus(_status);

        if (_remainingNodes == 0)
        {
            // The flag stops further status updates and makes sure the portal is opened only once.
            _isComplete = true;
            Map.Instance.ExitPortal.Open(immediately: false);
        }
    }
}
