/// <summary>
/// Stores progress for one level. Each setter reports whether it changed the value, and the best
/// score and stars only ever rise.
/// </summary>
public class Level 
{
	public bool m_locked;
	public int m_stars;
	public long m_bestScore;
	
	public bool setLock (bool locked)
	{
		if (m_locked != locked)
		{
			m_locked = locked;
			return true;
		}
		
		return false;
	}
	
	public bool setBestScore (int score)
	{
		if (score > m_bestScore)
		{
			m_bestScore = score;
			return true;
		}
		
		return false;
	}
	
	public bool setStars (int stars)
	{
		if (stars > m_stars)
		{
			m_stars = stars;
			return true;
		}
		
		return false;
	}
}
