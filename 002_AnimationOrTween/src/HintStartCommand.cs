/*
 * Command holding a hint as a list of grid indexes; the list is stored by reference, not copied.
 */
using System.Collections.Generic;

public class HintStartCommand : ICommand {
    private readonly List<Index2D> _hint;

    public HintStartCommand(List<Index2D> hint) {
        _hint = hint;
    }

    public List<Index2D> Hint {
        get { return _hint; }
    }
}
