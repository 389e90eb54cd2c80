// Stand-in for NGUI: UILabel, text wrapped to the widget width with a fixed glyph width
using System.Text;

public class UILabel : UIWidget
{
	/// <summary>Width in pixels of every character.</summary>
	public const int GlyphWidth = 10;

	public string text = "";

	/// <summary>
	/// The text wrapped at spaces so that no line is wider than width (a word longer than a line is
	/// cut); the existing line breaks are kept.
	/// </summary>
	public string processedText
	{
		get
		{
			int max = System.Math.Max(1, width / GlyphWidth);
			StringBuilder sb = new StringBuilder();
			string[] lines = (text ?? "").Split('\n');
			for (int l = 0; l < lines.Length; l++)
			{
				if (l > 0) sb.Append('\n');
				string line = "";
				foreach (string word in lines[l].Split(' '))
				{
					string w = word;
					while (true)
					{
						string joined = line.Length == 0 ? w : line + " " + w;
						if (joined.Length <= max) { line = joined; break; }
						if (line.Length > 0) { sb.Append(line).Append('\n'); line = ""; continue; }
						sb.Append(w, 0, max).Append('\n');
						w = w.Substring(max);
					}
				}
				sb.Append(line);
			}
			return sb.ToString();
		}
	}
}
