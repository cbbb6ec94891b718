/*
 * Survives scene loads, measuring the frame rate about every m_refreshTime seconds. In scenes with
 * build index above 2, it moves the quality level two steps against that rate.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {

    int m_frameCounter = 0;
    float m_timeCounter = 0.0f;
    float m_lastFramerate = 0.0f;
    public int targetFrameRate = 60;
    public int threshold = 10;
    public float m_refreshTime = 0.5f;

	// Use this for initialization
	void Awake () {
        DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
        updateFPS();
        if (Application.loadedLevel > 2) { //ignoring beginning levels
            controlQuality();
        }
	}

    void controlQuality() {
        // With the defaults, 50 fps or less lowers a level of 2 or more, and 70 or more raises a
        // level of 2 or less. The check runs every frame against the last measurement, so one low
        // reading can drop the level from 4 to 2 to 0 before the next one.
        if (m_lastFramerate <= targetFrameRate - threshold) { //fps too low
            int qualityLevel = QualitySettings.GetQualityLevel();
            if (qualityLevel >= 2) {
                QualitySettings.SetQualityLevel(qualityLevel - 2);
            }
        } else if (m_lastFramerate >= targetFrameRate + threshold) { //fps too high
            int qualityLevel = QualitySettings.GetQualityLevel();
            if (qualityLevel <= 2) {
                QualitySettings.SetQualityLevel(qualityLevel + 2);
            }
        }
    }

    void updateFPS() {
        if (m_timeCounter < m_refreshTime) {
            m_timeCounter += Time.deltaTime;
            m_frameCounter++;
        } else { //update fps counter
            m_lastFramerate = m_frameCounter / m_timeCounter;
            m_frameCounter = 0;
            m_timeCounter = 0.0f;
        }
    }
}
