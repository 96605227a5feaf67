/*
 * Asset holding an ordered list of story lines, each tagged with a hero id, which is read by
 * index.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Hunted Rogues/Story Data", fileName = "NewStoryData")]
public class StoryData : ScriptableObject
{
    [System.Serializable]
    public class Content
    {
        public int HeroId;
        public string Text;
    }

    public int Length
    {
        get
        {
            return _content.Length;
        }
    }

    [SerializeField]
    private Content[] _content;

    public Content GetContent(int index)
    {
        // Indices at or past Length return a placeholder line with hero 0 and an error message
        // instead of throwing.
        if (index >= _content.Length)
        {
            var fakeContent = new Content();
            fakeContent.HeroId = 0;
            fakeContent.Text = "ERROR: Index " + index + " not found.";
            return fakeContent;
        }

        return _content[index];
    }
}
