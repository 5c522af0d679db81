
/*
 * Holds one audio entry: an ID, a path, a volume, a loop flag and a repeat rate, all set by the
 * five-argument constructor.
 */
namespace DBTypes
{
	public class AUDIO
	{
		
		public string
			ID;
		
		public string
			path;
		
		public float
			volume;
		
		public bool
			loop;
		public float RepeatRate;
		public AUDIO() {}
		
		public AUDIO(string ID, string path, float volume, bool loop, float RepeatRate)
		{
			this.ID = ID;
			this.path = path;
			this.volume = volume;
			this.loop = loop;
			this.RepeatRate = RepeatRate;
		}
	}
}
