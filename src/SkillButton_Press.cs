/*
 * Turns presses on the four skill buttons into skill calls on the local player's character. Start
 * finds the local Player: in PVP, the master client uses entry 0 of GameEngine.Players and the
 * other client uses entry 1; in other modes it uses entry 0. OnPress dispatches by the button
 * object's name and the player's character type. isPressed makes a held press fire only once until
 * it is released.
 */
using UnityEngine;

public class SkillButton_Press : MonoBehaviour
{
    /// <summary>
    /// Stays null if the chosen player entry is missing when Start runs; Start does not look again.
    /// </summary>
    private Player p;
    private bool isPressed;

    void Start()
    {
        if (p == null)
        {
            // The player slot depends on the room role: the master client uses slot 0 and the
            // other client uses slot 1.
            if(GameEngine.mode == GameEngine.GameMode.PVP)
            {
                if (Photon.Pun.PhotonNetwork.IsMasterClient)
                {
                    if (GameEngine.Players[0] != null)
                        p = GameEngine.Players[0].GetComponent<Player>();
                }
                else
                {
                    if (GameEngine.Players[1] != null)
                        p = GameEngine.Players[1].GetComponent<Player>();
                }
            }
            else
            {
                if (GameEngine.Players[0] != null)
                    p = GameEngine.Players[0].GetComponent<Player>();
            }
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Repeated pressed=true events are ignored until a release clears isPressed.
            if (!isPressed)
            {
                isPressed = true;
                // The object name picks the Q, W, E or R skill; any other name does nothing,
                // though isPressed is still set.
                switch (gameObject.name)
                {
                    case "Player_Q_Skill":
                        // Each character type calls its own component's method. Several take false
                        // as an argument and others take none. Character types not listed here do
                        // nothing.
                        switch (p.C_Type)
                        {
                            case Player.CharacterType.Ezreal:
                                p.GetComponent<Ezreal>().Q(false);
                                break;
                            case Player.CharacterType.Leblanc:
                                p.GetComponent<Leblanc>().Q(false);
                                break;
                            case Player.CharacterType.Lucian:
                                p.GetComponent<Lucian>().Q();
                                break;
                            case Player.CharacterType.Kennen:
                                p.GetComponent<Kennen>().Q(false);
                                break;
                        }
                        break;
                    case "Player_W_Skill":
                        switch (p.C_Type)
                        {
                            case Player.CharacterType.Ezreal:
                                p.GetComponent<Ezreal>().W();
                                break;
                            case Player.CharacterType.Leblanc:
                                p.GetComponent<Leblanc>().W(false);
                                break;
                            case Player.CharacterType.Lucian:
                                p.GetComponent<Lucian>().W();
                                break;
                            case Player.CharacterType.Kennen:
                                p.GetComponent<Kennen>().W(false);
                                break;
                        }
                        break;
                    case "Player_E_Skill":
                        switch (p.C_Type)
                        {
                            case Player.CharacterType.Ezreal:
                                p.GetComponent<Ezreal>().E();
                                break;
                            case Player.CharacterType.Leblanc:
                                p.GetComponent<Leblanc>().E(false);
                                break;
                            case Player.CharacterType.Lucian:
                                p.GetComponent<Lucian>().E();
                                break;
                            case Player.CharacterType.Kennen:
                                p.GetComponent<Kennen>().E(false);
                                break;
                        }
                        break;
                    case "Player_R_Skill":
                        switch (p.C_Type)
                        {
                            case Player.CharacterType.Ezreal:
                                p.GetComponent<Ezreal>().R();
                                break;
                            case Player.CharacterType.Leblanc:
                                p.GetComponent<Leblanc>().R();
                                break;
                            case Player.CharacterType.Lucian:
                                p.GetComponent<Lucian>().R();
                                break;
                            case Player.CharacterType.Kennen:
                                p.GetComponent<Kennen>().R(false);
                                break;
                        }
                        break;
                }   
            }
        }
        else
        {
            // Releasing the button lets the next press fire again.
            isPressed = false;
        }
    }

}
