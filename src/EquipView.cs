/*
 * Equip screen shown for a game mode: Show picks the skateboard or scooter pivot, resets the exit
 * code and refreshes controller input groups. The first Equip or Close click sets the exit code to
 * 0 or 1 and runs the callback. Later clicks are ignored until Show is called again, and Finished
 * reports whether a click has set the exit code.
 */
using System;
using UnityEngine;

public class EquipView : View, IGameView {
    public GameObject skateboardPivot;
    public GameObject scooterPivot;

    public enum GameMode {
        Tournament,
        League
    }

    private Action callback;
    private int exit = -1;

    public void Initialize(GameMenu gameMenu) {
    }

    public void Show(GameMode gameMode, Action callback) {
        this.callback = callback;
        skateboardPivot.SetActive(gameMode == GameMode.Tournament);
        scooterPivot.SetActive(gameMode == GameMode.League);
        exit = -1;
        // Fixes controller menus lost input bug.
        ControllerInputManager.Instance.RefreshGroups();
    }

    private void EquipClicked(UIEvent e) {
        if (exit != -1) {
            return;
        }
        exit = 0;
        if (callback != null) {
            callback();
        }
    }

    private void CloseClicked(UIEvent e) {
        if (exit != -1) {
            return;
        }
        exit = 1;
        if (callback != null) {
            callback();
        }
    }

    public int ExitCode {
        get {
            return exit;
        }
    }

    public bool Finished {
        get {
            return exit != -1;
        }
    }

	
}
