using System.Collections.Generic;

/// <summary>
/// Builds the cells' backs and borders (FieldBackBuilder) and the views of the cells' layers,
/// cannons, baskets and blocks.
/// </summary>
public class AddCellsWork : BaseFieldWork
{
	public AddCellsWork(ICandyFieldView fieldView, AddCellsCommand command) : base(fieldView, command)
	{
		fieldView.transform.GetComponent<FieldBackBuilder>().Build(fieldView, command.Cells);
		foreach (var pair in command.Cells)
		{
			var back = fieldView.CellViews.GetItem(pair.Key);
			var cell = pair.Value as FreeCell;
			if (back == null)
				continue;
			if (cell == null)
			{
				AddChild(back, pair.Value, ViewFactory.CreateCellView(pair.Value));
				continue;
			}
			if (cell.IsCannon)
				AddChild(back, cell, ViewFactory.CreateCellView("Cannon"));
			if (cell.IsIngredientOut)
				AddChild(back, cell, ViewFactory.CreateCellView("Basket"));
			foreach (var layer in Layers(cell))
				AddChild(back, layer, ViewFactory.CreateCellView(layer));
		}
		_isDone = true;
	}

	private static void AddChild(ICellView back, ICell cell, ICellView view)
	{
		if (view != null)
			back.AddChild(cell, view);
	}

	/// <summary>
	/// The cell's layers from the bottom one up, taken off and put back in their order.
	/// </summary>
	private static List<ICell> Layers(ICell cell)
	{
		var layers = new List<ICell>();
		for (var layer = cell.DestroyLastChild(); layer != null; layer = cell.DestroyLastChild())
			layers.Insert(0, layer);
		layers.ForEach(cell.AddChild);
		return layers;
	}
}
