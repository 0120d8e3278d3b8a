/*
 * Moves an object along a local axis to grid cells of fixed size, using iTween over 0.2 seconds,
 * and remembers the selected cell. AssignValue must be called first to set the cell count, the
 * size and the offset added to every position.
 */
using UnityEngine;

public class SnapToGrid {
	private int gridSize;
	private int maxGridSize;
	private int maxCount;
	private int offset;
	
	private int snapDir;
	private int selectedGrid;

	public void AssignValue(int _maxCount, float _gridSize, int _startPos = 0) {
		offset = _startPos;
		maxCount = _maxCount; 
		gridSize = (int)_gridSize;
		maxGridSize = maxCount * gridSize;
	}

	public void StartSnapping(int _currentCount, int _targetCount, GameObject _targetObj, int _dir = -1, string _axis = "x") { //_dir -1 = east; 1 = west
		if(_currentCount == _targetCount) return;
	
		++ _currentCount;
		++ _targetCount;

		snapDir = _dir;
		
		// Indices are shifted by one: target 2 with size 100, direction -1 and offset 0 gives
		// -300.
		float finalPos = _targetCount * gridSize * snapDir;
		finalPos += offset;

		iTween.MoveTo(_targetObj, iTween.Hash("islocal", true, _axis, finalPos, "time", 0.2f));
		
		selectedGrid = _targetCount;
	}

	public void StartSnapping(int _currentPos, GameObject _targetObj) {
		snapDir = -1; //using west as negative axis
		int newPos = (_currentPos * snapDir) + offset;
		selectedGrid = 0;

		// A position at or behind the start leaves the object where it is, with cell 0.
		if(newPos <=0) return;
		
		int grid1, grid2;
		grid1 = gridSize;
		grid2 = 0;
		for(int i=0; i<maxCount;i++) {
			selectedGrid = i;
			grid2 = i * gridSize;
			grid1 = grid2 + gridSize;

			if(newPos >= grid2 && newPos < grid1) break;

		}

		// Snaps to the nearer edge of the found cell, and ties go to the far edge. For example,
		// newPos 160 with size 100 moves to 200 and selects cell 2.
		if(grid1 - newPos <= newPos - grid2) {
			iTween.MoveTo(_targetObj, iTween.Hash("islocal", true, "x", (grid1 * snapDir) + offset, "time", 0.2f));
			selectedGrid ++;
		}
		else iTween.MoveTo(_targetObj, iTween.Hash("islocal", true, "x", (grid2 * snapDir) + offset, "time", 0.2f));
	}

	public int GetSelectedGrid() {
		return selectedGrid;
	}
}
