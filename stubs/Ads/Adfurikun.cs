// Stand-in for Adfurikun's movie reward plug-in: nothing is fetched; playing prints what a person
// would see and reports the start and the end to the object set as the callback source.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		ADF_MOVIE_PREPARED,
		ADF_MOVIE_PLAYABLE,
		ADF_MOVIE_START,
		ADF_MOVIE_FINISH,
		ADF_MOVIE_FAILED,
		ADF_MOVIE_CLOSED
	}

	GameObject src;

	public void setMovieRewardSrcObject(GameObject obj) { src = obj; }

	public void playMovieReward()
	{
		Console.WriteLine("ad: movie reward shown (Adfurikun)");
		Report(ADF_MovieStatus.ADF_MOVIE_START);
		Report(ADF_MovieStatus.ADF_MOVIE_FINISH);
	}

	void Report(ADF_MovieStatus s)
	{
		if (src != null) src.SendMessage("MovieRewardCallback", new ArrayList { (int)s, 0, 1 });
	}
}
