/*
 * Serializable mission step that tracks a set of target objects and reports progress to
 * MissionPanel; RemainingNodes counts entries that are still non-null, so destroyed targets count
 * as gone.
 */
using UnityEngine;

[System.Serializable]
public class MissionStage
{
    [SerializeField]
    GameObject[] _targetNodes;
    [SerializeField]
    string _description = "Find And Destroy All Target Nodes";

    bool _isComplete;

    public string Description => _description;
    public bool IsComplete => _isComplete;

    public virtual string Status
    {
        get
        {
            if (RemainingNodes > 0)
            {
                return RemainingNodes.ToString() + " Nodes Remaining";
            }
            else
            {
                return "Mission Complete";
            }
        }
    }

    public int RemainingNodes
    {
        get
        {
            int count = 0;
            for (int i = 0; i < _targetNodes.Length; i++)
            {
                if (_targetNodes[i] != null)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public virtual void Activate()
    {
        MissionPanel.Instance.SetDescription(_description);
        MissionPanel.Instance.SetStatus(this.Status);
    }

    public virtual void Process()
    {
        if (_isComplete)
        {
            return;
        }

        // Status is pushed before the check, so the call that finds zero nodes shows "Mission
        // Complete" and latches _isComplete, after which Process does nothing; 3 nodes with one
        // destroyed shows "2 Nodes Remaining".
        MissionPanel.Instance.SetStatus(this.Status);
        if (this.RemainingNodes == 0)
        {
            _isComplete = true;
        }
    }
}
