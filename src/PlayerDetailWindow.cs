/*
 * Shows a sliding detail panel for one player. SetIndex builds a data path from the team and
 * player index, points the controller at it, fills the team name and picks which card count to
 * display. Show and Hide only set flags and toggle the cursor, and LateUpdate does the motion:
 * each frame it eases the panel toward endPostion or back to startPosition, snapping once within 1
 * unit. On reaching the start position it deactivates the panel. SetCursorPosition moves the
 * cursor under another transform while keeping its local offset.
 */
using DG.Tweening;
using SoccerVR;
using UnityEngine;
using UnityEngine.UI;

public class PlayerDetailWindow : MonoBehaviour
{
    [SerializeField]
    private Controller playerDetailController;
    private string teamIndex;
    private string playerIndex;
    /// <summary>
    /// Formatted with team then player index: team "0", player "3" gives
    /// ".../TeamPlayerInformation/0/Player/3/". The trailing slash lets keys such as Card/Yellow be
    /// appended directly.
    /// </summary>
    private string pathTemplate = "Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation/{0}/Player/{1}/";
    private string curPath;
    [SerializeField]
    private Vector3 startPosition;
    [SerializeField]
    private Vector3 endPostion;
    private string HostListConfig = "Config\\PlayerListHost";
    private string VisitorListConfig = "Config\\PlayListVisitor";
    private string teamNamePath = "Data/GameInformation/RealTime/Pull_Push/TeamInformation/{0}/Name";
    public float speed = 5f;
    [SerializeField]
    private Text teamName;
    [SerializeField]
    private RawImage logo;

    [SerializeField]
    private Text cardName;
    [SerializeField]
    private Text cardValue;
    [SerializeField]private GameObject cursor;
    /// <summary>
    /// Show clears the hide flag and Hide clears the show flag, so only one slide runs in
    /// LateUpdate at a time.
    /// </summary>
    bool IsGotoShow = false;
    bool IsGotoHide = false;
    private string yellowCardKey = "Card/Yellow";
    private string redCardKey = "Card/Red";
    public void SetIndex(string teamIndex, string playerIndex)
    {
        this.teamIndex = teamIndex;
        this.playerIndex = playerIndex;
        curPath = string.Format(pathTemplate, teamIndex, playerIndex);
        // Set before UpdateView so the controller reads its values under this player's path.
        playerDetailController.elementRoot = curPath;
        // The cast with as gives null when the stored value is not a string.
        teamName.text = VRData.Instance.GetResultWithPath(string.Format(teamNamePath, teamIndex)) as string;
        playerDetailController.UpdateView(string.Empty, string.Empty);

        string yellowCard = VRData.Instance.GetResultWithPath(curPath + yellowCardKey).ToString();
        string redCard = VRData.Instance.GetResultWithPath(curPath + redCardKey).ToString();
        // A non-zero red card count takes priority; otherwise the yellow count is shown, even when
        // it is "0".
        if (!"0".Equals(redCard))
        {
            cardName.text = "红牌";
            cardValue.text = redCard;
        }
        else
        {
            cardName.text = "黄牌";
            cardValue.text = yellowCard;
        }
    }

    public void SetCursorPosition(Transform parent)
    {
        // SetParent keeps the world position by default and changes the local one, so the old
        // local position is saved first and restored to keep the same offset under the new parent.
        Vector3 position = cursor.transform.localPosition;
        cursor.transform.SetParent(parent);
        cursor.transform.localPosition = position;
    }

    public void Show()
    {
        IsGotoHide = false;
        cursor.SetActive(true);
        // The panel is activated before the slide starts, because LateUpdate only runs on an
        // active object.
        gameObject.SetActive(true);
        IsGotoShow = true;
    }

    public void Hide()
    {
        IsGotoShow = false;
        IsGotoHide = true;
        cursor.SetActive(false);
    }

    private void LateUpdate()
    {
        if (IsGotoShow)
        {
            // With speed 5 and a 0.02 s frame the step factor is 0.1, so each frame covers a tenth
            // of the remaining gap: 50 units away becomes 45.
            transform.localPosition = Vector3.Lerp(transform.localPosition, endPostion, Time.deltaTime * speed);
            float distance = Vector3.Distance(transform.localPosition, endPostion);
            if (distance <= 1f)
            {
                transform.localPosition = endPostion;
                IsGotoShow = false;
            }
        }
        if (IsGotoHide)
        {
            if (transform.localPosition != startPosition)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, startPosition, Time.deltaTime * speed);
                float distance = Vector3.Distance(transform.localPosition, startPosition);
                if (distance <= 1f)
                {
                    transform.localPosition = startPosition;
                    IsGotoHide = false;
                    // Deactivating stops LateUpdate until the next Show re-enables the panel.
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
