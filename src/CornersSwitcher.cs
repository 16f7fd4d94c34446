/*
 * Each frame, shows whichever of three corner-marker objects matches the gameboard type the
 * TiltFive library reports and hides the other two. LE corners show at start and for any type
 * outside the three handled ones.
 */
using UnityEngine;
using TiltFive;

public class CornersSwitcher : MonoBehaviour
{
    [SerializeField]
    GameObject LECorners, XEFlatCorners, XERaisedCorners;


    void Start()
    {
        // Passing None takes the default branch, so LE corners show before any type is read.
        UpdateCornersVisibility(GameboardType.GameboardType_None);
    }

    void UpdateCornersVisibility(GameboardType gameboardType)
    {
        switch (gameboardType)
        {
            case GameboardType.GameboardType_LE:
                LECorners.SetActive(true);
                XEFlatCorners.SetActive(false);
                XERaisedCorners.SetActive(false);
                break;
            case GameboardType.GameboardType_XE:
                LECorners.SetActive(false);
                XEFlatCorners.SetActive(true);
                XERaisedCorners.SetActive(false);
                break;
            case GameboardType.GameboardType_XE_Raised:
                LECorners.SetActive(false);
                XEFlatCorners.SetActive(false);
                XERaisedCorners.SetActive(true);
                break;
            // None or any unhandled type falls back to the LE layout.
            default:
                LECorners.SetActive(true);
                XEFlatCorners.SetActive(false);
                XERaisedCorners.SetActive(false);
                break;

        }
    }

    void Update()
    {
        // If the type cannot be read, the objects keep their last visibility.
        if (GameBoard.TryGetGameboardType(out GameboardType gameboardType))
        {
            UpdateCornersVisibility(gameboardType);
        }
    }
}
