/*
 * Plays a cannon shot that carries a temporary jelly view to the spawn cell, then replaces it with
 * the real cell view. The constructor starts the strike, and OnJellyStriked finishes it when the
 * strike calls back and marks the work done.
 */
using UnityEngine;

public class CannonSpawnCellWork: BaseFieldWork
{
	private CannonSpawnCellCommand _command;
	
	public CannonSpawnCellWork(ICandyFieldView fieldView, CannonSpawnCellCommand command): base(fieldView, command)
	{
		_command = command;
		
		CannonCellView cannonCellView = fieldView.CellViews.GetItem (command.CannonIndex).GetChild (typeof (CannonCellView)) as CannonCellView;
		
		BaseCellView cellView = ViewFactory.CreateCellView (new JellyCell());
		if (cellView == null)
		{
			return;
		}
		// The temporary jelly starts inactive, and OnJellyStriked destroys it before it adds the
		// view for the command's cell.
		cellView.gameObject.SetActive (false);
		cannonCellView.StrikeJelly (cellView, _command.SpawnIndex.IndexToWorld(_fieldView.FieldDimensions), OnJellyStriked, _command.Cell is StarJellyCell);
	}
	
	private void OnJellyStriked(BaseCellView strikedCell)
	{
		GameObject.Destroy (strikedCell.gameObject);
		
		BaseCellView cellView = ViewFactory.CreateCellView (_command.Cell);
		
		_fieldView.CellViews.GetItem (_command.SpawnIndex).AddChild (_command.Cell, cellView);
		if (_command.Cell is JellyCell)
		{
			cellView.animation.Play ("JellyFall");
		}
		EffectsManager.PlayEffect( "Match3Effect", cellView.transform.position - new Vector3(0f,0f,1f) );
		
		// This is set last, after the real view is attached and its animation and effect have
		// started.
		_isDone = true;
	}
}
