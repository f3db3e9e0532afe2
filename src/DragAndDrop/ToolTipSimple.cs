/*
 * Holds one message set in the editor and returns it unchanged from all twelve IToolTipText
 * accessors, so a tooltip display shows the same text whichever accessor it calls.
 */
namespace DragAndDrop
{
    using UnityEngine;

    /// <summary>
    /// Serializes a single tooltip message and returns it from every text accessor.
    /// </summary>
    public class ToolTipSimple : MonoBehaviour, IToolTipText
    {
        /// <summary>
        /// TextArea gives this serialized field a multi-line box in the inspector; an empty value
        /// comes back from every accessor as is.
        /// </summary>
        [TextArea]
        public string TooltipText;
        public string GetTooltipText()
        {
            return TooltipText;
        }
        public string GetHelpText()
        {
            return TooltipText;
        }
        public string GetHintText()
        {
            return TooltipText;
        }
        public string GetCaption()
        {
            return TooltipText;
        }
        public string GetLabelText()
        {
            return TooltipText;
        }
        public string GetDescription()
        {
            return TooltipText;
        }
        public string GetSummary()
        {
            return TooltipText;
        }
        public string GetNote()
        {
            return TooltipText;
        }
        public string GetMessage()
        {
            return TooltipText;
        }
        public string GetInfoText()
        {
            return TooltipText;
        }
        public string GetBodyText()
        {
            return TooltipText;
        }
        /// <summary>
        /// Every accessor reads the same field, so changing TooltipText at runtime changes all
        /// twelve results at once.
        /// </summary>
        public string GetContentText()
        {
            return TooltipText;
        }
        
    }//EOC
}//EON
