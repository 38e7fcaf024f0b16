/*
 * Stores a medal cost for each rank and converts between total medal counts and ranks. Every rank
 * past the end of the list costs 8 medals.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankDatabase : MonoBehaviour
{
	[System.Serializable]
	public class Rank
	{
		public int medals;
	}

	public List<Rank> ranks;

	public int GetMedalsInRank(int rank) { return ranks[rank].medals; }

	/// <summary>
	/// Sums the costs of all ranks below the given one. With ranks [3, 5], rank 4 needs 3 + 5 + 2 ×
	/// 8 = 24 medals.
	/// </summary>
	public int GetMedalsToReachRank(int rank) 
	{
		int medalsCounter = 0;
		int max = Mathf.Min(rank, ranks.Count);
		
		for (int i = 0 ; i < max ; ++i)
		{
			medalsCounter += ranks[i].medals;
		}
		
		if (rank > ranks.Count)
		{
			medalsCounter += (rank - ranks.Count) * undefinedRankMedalsCount;
		}
		
		return medalsCounter;
	}

	private static int undefinedRankMedalsCount = 8;
	
	public struct Result 
	{
		public int rank;
		public int nextRank;
		public int medalsInRank;
		public int medalsAcross;
		public bool wasMaxedOut;
	}

	/// <summary>
	/// Walks the ranks, adding up their costs until a rank can't be completed. With ranks [3, 5]
	/// and 6 medals, it returns rank 1 with 3 medals across a rank of 5.
	/// </summary>
	public Result GetRank(int medals, int maxRank)
    {
    	int precedingMedalsCounter = 0;
    	Result result = new Result();
    	
    	for (int i = 0; i < ranks.Count; ++i)
    	{
	        Rank rank = ranks[i];
	        result.medalsInRank = rank.medals;
	        if (precedingMedalsCounter + rank.medals > medals)
	        {
	            result.medalsAcross = medals - precedingMedalsCounter;
	            break;
	        }
			
	        precedingMedalsCounter += rank.medals;
	        ++result.rank;
    	}

    	// The medals go past every listed rank. With ranks [3, 5] and 30 medals, 22 medals remain:
    	// 2 more ranks of 8 give rank 4, with 6 medals across.
    	if (result.rank == ranks.Count)
    	{
	        result.medalsInRank = undefinedRankMedalsCount;
	        int additionalRanks = (medals - precedingMedalsCounter) / result.medalsInRank;
	        result.rank += additionalRanks;
	        result.medalsAcross = medals - (precedingMedalsCounter + additionalRanks * result.medalsInRank);
    	}
		
    	// Ranks at or above maxRank are clamped to maxRank and flagged as maxed out.
    	if (result.rank >= maxRank)
    	{
	        result.rank = maxRank;
	        result.nextRank = result.rank + 1;
	        result.wasMaxedOut = true;
	        return result;
    	}

    	result.nextRank = result.rank + 1;
    	return result;
	}

	public bool IsRankResultMaxedOut(Result result)
	{
	    // A result counts as maxed out only when it is flagged and has no medals into the rank.
	    return result.wasMaxedOut && result.medalsAcross == 0;
	}
}
