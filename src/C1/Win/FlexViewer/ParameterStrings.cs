using System.ComponentModel;
using C1.Win.FlexViewer.Localization;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Contains the texts of the document parameters panel as sub-properties for <see cref="C1FlexViewerPane.ParameterStrings"/> property.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ParameterStrings
    {
        string header;
        string apply;

        internal ParameterStrings()
        {
            ResetParametersHeader();
            ResetApplyParameters();
        }

        /// <summary>
        /// Gets or sets the header text of the parameters panel.
        /// </summary>
        [C1Description("ParameterStrings.ParametersHeader", "Gets or sets the header text of the parameters panel.")]
        public string ParametersHeader
        {
            get
            {
                return header;
            }
            set
            {
                header = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="ParameterStrings.ParametersHeader"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeParametersHeader()
        {
            return (ParametersHeader != Strings.Parameters.ParametersHeader);
        }
        /// <summary>
        /// Sets the <see cref="ParameterStrings.ParametersHeader"/> property to its default value.
        /// </summary>
        protected internal void ResetParametersHeader()
        {
            ParametersHeader = Strings.Parameters.ParametersHeader;
        }

        /// <summary>
        /// Gets or sets the text of the button that applies the parameters.
        /// </summary>
        [C1Description("ParameterStrings.ApplyParameters", "Gets or sets the text of the button that applies the parameters.")]
        public string ApplyParameters
        {
            get
            {
                return apply;
            }
            set
            {
                apply = value ?? string.Empty;
            }
        }
        /// <summary>
        /// Gets the value indicating whether the <see cref="ParameterStrings.ApplyParameters"/> property should be serialized.
        /// </summary>
        protected internal bool ShouldSerializeApplyParameters()
        {
            return (ApplyParameters != Strings.Parameters.ApplyParameters);
        }
        /// <summary>
        /// Sets the <see cref="ParameterStrings.ApplyParameters"/> property to its default value.
        /// </summary>
        protected internal void ResetApplyParameters()
        {
            ApplyParameters = Strings.Parameters.ApplyParameters;
        }
    }
}
