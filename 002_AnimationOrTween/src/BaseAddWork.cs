/*
 * Lets derived works parent a view under the field view and place it at an index's local position.
 */
using UnityEngine;

public class BaseAddWork : BaseFieldWork
{
	public BaseAddWork(ICandyFieldView fieldView, ICommand command) : base(fieldView, command)
	{
	}

	protected void InitView(Index2D index, Transform transform)
	{
	    transform.parent = _fieldView.transform;
	    transform.localPosition = index.IndexToWorld(_fieldView.FieldDimensions);
	}
}
