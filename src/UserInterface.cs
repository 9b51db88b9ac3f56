/*
 * Holds the scene's interface panels behind a static Instance set in Awake. It shows timed
 * messages and opens or closes the sacrifice menu for a given pressure plate. Both panels start
 * hidden, and Escape closes the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class UserInterface : MonoBehaviour
{
    public static UserInterface Instance;
    public GameObject InteractivleInfoPanel;
    public SacrificeMenu SacrificeMenu;
    public RectTransform MessagePanel;
    public Text MessageText;

    private Coroutine currentDisplayMessage;

    public void Awake()
    {
        Instance = this;
        SetShowInteractible(false);
        SetShowSacrificeMenu(null);
    }

    /// <summary>
    /// Changes only the panel width and keeps its height, then hides the panel and clears the text
    /// after duration seconds.
    /// </summary>
    IEnumerator displayMessageCoroutine(string message, float width, float duration)
    {
        Debug.Log("DisplayMessage");
        MessagePanel.gameObject.SetActive(true);
        MessagePanel.sizeDelta = new Vector2(width, MessagePanel.sizeDelta.y);
        MessageText.text = message;
        yield return new WaitForSeconds(duration);
        MessagePanel.gameObject.SetActive(false);
        MessageText.text = string.Empty;

    }

    public void DisplayMessage(string message, float width, float duration)
    {
        // Stopping the running coroutine first lets a new message replace the old one, so the old
        // timer cannot hide it early.
        if (currentDisplayMessage != null)
        {
            StopCoroutine(currentDisplayMessage);
        }
        currentDisplayMessage = StartCoroutine(displayMessageCoroutine(message, width, duration));
    }

    public void SetShowInteractible(bool show)
    {
        InteractivleInfoPanel.SetActive(show);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SetShowSacrificeMenu(null);
        }
    }

    public void SetShowSacrificeMenu(PressurePlate p)
    {
        // Null closes the menu. Otherwise the plate is assigned before activation, so
        // OnItemPressed acts on this plate.
        if (p == null)
        {
            SacrificeMenu.gameObject.SetActive(false);
        }
        else
        {
            SacrificeMenu.PressurePlate = p;
            SacrificeMenu.gameObject.SetActive(true);
        }
    }
}
