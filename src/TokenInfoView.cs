/*
 * Records how the view was closed: ExitCode stays -1 until the first Close (1) or Equip (0) click,
 * which fixes the code and runs the callback once, and later clicks are ignored until Show resets
 * it.
 */
using System;

public class TokenInfoView : View, IGameView
{
    Action callback;
    int exit = -1;

    public int ExitCode
    {
        get { return exit; }
    }

    public bool Finished
    {
        get { return exit != -1; }
    }

    public void CloseClicked()
    {
        if (exit == -1)
        {
            exit = 1;

            if (callback != null)
                callback();
        }
    }

    public void EquipClicked()
    {
        if (exit == -1)
        {
            exit = 0;

            if (callback != null)
                callback();
        }
    }

    public void Initialize(GameMenu gameMenu)
    {
    }

    public void Show(Action callback)
    {
        this.callback = callback;

        exit = -1;

        ControllerInputManager.Instance.RefreshGroups();
    }
}
