// Stand-in for the Unity engine's text and font assets.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font(string name)
		{
			this.name = name;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}
}
