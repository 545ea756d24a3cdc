/*
 * Applies per-zone overrides to the camera's clip planes and to global quality settings on enable,
 * and writes back the values it captured on disable. An override counts only when set: a positive
 * number, a value other than Unset, or the anisotropic flag set true. Enable must come before
 * disable, because the restore reads prior values saved during enable. A static counter shared by
 * every instance tracks how many sets are active and warns whenever the count after an enable is
 * not 1 or after a disable is not 0.
 */
using UnityEngine;

public class LPPerformanceZoneAttributes : MonoBehaviour {

    /// <summary>
    /// Zero or below leaves the near clip plane untouched; each override pairs with a prior field
    /// that holds the value captured on enable.
    /// </summary>
    public float nearClipPlaneOverride = 0;
    float priorNearClipPlaneValue;

    public float farClipPlaneOverride = 0;
    float priorFarClipPlaneValue;

    public bool forceDisableAnisotropicFilteringOverride = false;
    AnisotropicFiltering priorAnisotropicValue;

    public float shadowDistanceOverride = 0;
    float priorShadowDistanceValue;

    public enum ShadowCascadeType
    {
        /// <summary>
        /// Unset leaves the cascade count untouched; None, Two and Four map to 1, 2 and 4 cascades.
        /// </summary>
        Unset,
        None, 
        Two,
        Four
    }
    public ShadowCascadeType shadowCascadeTypeOverride = ShadowCascadeType.Unset;
    int priorShadowCascadesValue;


    public enum ShadowFitType
    {
        Unset,
        Close,
        Stable
    }
    public ShadowFitType shadowFitTypeOverride = ShadowFitType.Unset;
    UnityEngine.ShadowProjection priorShadowFitValue;

    /// <summary>
    /// This instance's own state, used to catch a repeated enable or disable.
    /// </summary>
    bool isActivated = false;

    /// <summary>
    /// Static, so one count is shared by the attributes of every zone.
    /// </summary>
    static int _activateCount = 0;

    public void SetAttributesEnabled(bool enableAttributes)
    {
        // The counter moves before the state check, so even a repeated disable that returns early
        // still lowers it.
        _activateCount+= enableAttributes ? 1 : -1;
  
        if ( (enableAttributes && isActivated) ||  (!enableAttributes && !isActivated) )
        {
            string errorStr = "Misactivation on attirbutes!  this.isActivated:" + isActivated + " enableAttributes In: " + enableAttributes + " on zone " + this.gameObject.name; 
            LPDebugOnScreenLog.AddErrorLog(errorStr, 20f);
            // A repeated disable stops here without restoring anything; a repeated enable logs the
            // error and carries on, capturing and applying again.
            if (!isActivated)
            {
                return;
            }
        }

        isActivated = enableAttributes;


        if ( (enableAttributes && _activateCount != 1) || (!enableAttributes && _activateCount != 0) )
        {
            string warningStr = "Over or under activation of performance zone attributes! Count: " + _activateCount + " enable: " + enableAttributes + " on zone " + this.gameObject.name;
            LPDebugOnScreenLog.AddWarningLog(warningStr);
        }

        //Camera attributes
        if (farClipPlaneOverride > 0 || nearClipPlaneOverride > 0)
        {
            // The camera is looked up by GameObject name on each call.
            GameObject camObj = GameObject.Find("MC.Camera");
            Camera mainCamera = null;
            if (camObj != null) {
                mainCamera = camObj.camera; //Camera.main is slow!
            }
            if (mainCamera != null)
            {

                if (enableAttributes)
                {
                    if (farClipPlaneOverride > 0)
                    {
                        this.priorFarClipPlaneValue = mainCamera.farClipPlane;
                        mainCamera.farClipPlane = farClipPlaneOverride;
                    }

                    if (nearClipPlaneOverride > 0)
                    {
                        this.priorNearClipPlaneValue = mainCamera.nearClipPlane;
                        mainCamera.nearClipPlane = nearClipPlaneOverride;
                    }
                }
                else
                {
                    if (farClipPlaneOverride > 0)
                    {
                        // A prior of 0 means no far value was captured, so the camera is left as
                        // is and a warning is logged.
                        if (this.priorFarClipPlaneValue > 0f)
                            mainCamera.farClipPlane = this.priorFarClipPlaneValue;
                        else
                            Debug.LogWarning("priorFarClipPlaneValue is 0!!!!!! on " + this.gameObject.name, this.gameObject);

                    }

                    if (nearClipPlaneOverride > 0)
                    {
                        if (this.priorNearClipPlaneValue > 0f)
                            mainCamera.nearClipPlane = this.priorNearClipPlaneValue;
                        else
                            Debug.LogWarning("priorNearClipPlaneValue is 0!!!!!! on " + this.gameObject.name, this.gameObject);
                    }


                }
            }
            else
            {
                Debug.LogWarning("Unable to find main camera in SetAttributesEnabled() !", this.gameObject);
            }
        }

        //QualitySettings

        if (forceDisableAnisotropicFilteringOverride)
        {
            // Anisotropic filtering is forced off on enable and the captured mode is put back on
            // disable.
            if (enableAttributes)
            {
                this.priorAnisotropicValue = QualitySettings.anisotropicFiltering;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            }
            else
            {
                QualitySettings.anisotropicFiltering = this.priorAnisotropicValue;
            }
        }

        if (shadowDistanceOverride > 0)
        {
            if (enableAttributes)
            {
                this.priorShadowDistanceValue = QualitySettings.shadowDistance;
                QualitySettings.shadowDistance = shadowDistanceOverride;
            }
            else
            {
                QualitySettings.shadowDistance = this.priorShadowDistanceValue;
            }

        }


        if (shadowCascadeTypeOverride != ShadowCascadeType.Unset)
        {
            if (enableAttributes)
            {
                this.priorShadowCascadesValue = QualitySettings.shadowCascades;
                if (shadowCascadeTypeOverride == ShadowCascadeType.None)
                {
                    QualitySettings.shadowCascades = 1;
                }
                else if (shadowCascadeTypeOverride == ShadowCascadeType.Two)
                {
                    QualitySettings.shadowCascades = 2;
                }
                else if (shadowCascadeTypeOverride == ShadowCascadeType.Four)
                {
                    QualitySettings.shadowCascades = 4;
                }
            }else
            {
                QualitySettings.shadowCascades = this.priorShadowCascadesValue;
            }
        }


        if (shadowFitTypeOverride != ShadowFitType.Unset)
        {
            if (enableAttributes)
            {
                this.priorShadowFitValue = QualitySettings.shadowProjection;
                // Any value other than Close, here only Stable, selects stable fit.
                QualitySettings.shadowProjection = shadowFitTypeOverride == ShadowFitType.Close ? ShadowProjection.CloseFit : ShadowProjection.StableFit;
            }
            else
            {
                QualitySettings.shadowProjection = this.priorShadowFitValue;
            }
        }
	}
}
