/*
 * Feeds an EnhancedScroller from a list of LeaderBoardItemInfo rows: the scroller asks this
 * delegate for the row count and a fixed 45-unit cell size, and each recycled LeaderboardItem cell
 * is refilled from data at its index.
 */
using UnityEngine;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

public class LeaderBoardItemInfo {
	public string playerName;
	public string playerWins;
	public string playerLosses;
	public string playerRank;
	public int position;
	public MenuSceneScript menuScript;
	public bool isOnline;
}

public class LeaderBoardScrollerController : MonoBehaviour, IEnhancedScrollerDelegate {
	public EnhancedScroller scroller;
	public List<LeaderBoardItemInfo> data = new List<LeaderBoardItemInfo>();
	public LeaderboardItem cellViewPrefab;
	const float cellViewSize = 45f;

	void Awake () {
		scroller.Delegate = this;
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return data.Count;
	}
	
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return cellViewSize;
	}
	
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		var cellView = scroller.GetCellView(cellViewPrefab) as LeaderboardItem;
		cellView.name = "Player " + dataIndex.ToString();
		cellView.SetData(data[dataIndex]);
		
		return cellView;
	}

	/// <summary>
	/// Empties both the list and the scroller's cells; if the scroller is missing, nothing happens
	/// and data is left untouched.
	/// </summary>
	public void ClearData(){
		if(scroller == null){
			return;
		}
		data.Clear();
		scroller.ClearAll();
	}
}
