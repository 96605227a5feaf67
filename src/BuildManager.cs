/*
 * Handles placing a building: StartPlacement spawns a hidden preview and deducts its cost, then
 * each Update moves the preview to the tile under the pointer and marks it good or bad. Confirm on
 * a free, revealed tile places it there; Cancel refunds the cost and destroys the preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildManager : MonoBehaviour {

	private static LayerMask s_worldMask;
	public AppPointer _pointer;
	public GameObject _generatorPrefab;
	private Building _previewBuilding;
	private List<Building> _buildings;
	
	public static BuildManager Instance { get; private set; }
	
	public void CancelPlacement() {
		HeroResources.Instance.AdjustMem( _previewBuilding.PartsCost );
		if(_previewBuilding != null) {
			Destroy(_previewBuilding.gameObject);
		}
		Session.Instance.StopBuildingPlacement();
	}
	
	public void Register(Building building) {
		_buildings.Add(building);
	}
	
	public void StartPlacement(BuildType type) {
		Session.Instance.StartBuildingPlacement();
		var obj = GameObject.Instantiate(_generatorPrefab);
		_previewBuilding = obj.GetComponent<Building>();
		_previewBuilding.Hide();
		// The cost is taken up front, so CancelPlacement adds it back.
		HeroResources.Instance.AdjustMem( -_previewBuilding.PartsCost );
	}
	
	protected void Awake() {
		Instance = this;
		_buildings = new List<Building>();
	}
	
	protected void Update() {
		if(_previewBuilding != null) {
			if(HeroInput.Cancel) {
				CancelPlacement();
				return;
			}
			
			var tile = _pointer.GetTile();
			if(tile != null) {
				// Unrevealed tiles hide the preview and skip input, so nothing can be placed in
				// fog.
				if(tile.IsRevealed == false) {
					_previewBuilding.Hide();
					return;
				}
				
				if(tile.HasBlockingObject || tile.HasEntity) {
					_previewBuilding.ShowPreviewStateBad(tile);
				} else {
					_previewBuilding.ShowPreviewStateGood(tile);
					if(HeroInput.Confirm) {
						tile.SetBuilding(_previewBuilding);
						// Clearing the reference ends placement; Update then does nothing until
						// StartPlacement runs again.
						_previewBuilding = null;
						Session.Instance.StopBuildingPlacement();
					}
				}
			} else {
				_previewBuilding.Hide();
			}
		}
	}
}
