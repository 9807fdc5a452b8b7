namespace AltaTix.RENMEZO_Cl_Generales
{
    /// <summary>
    /// Holds fixed texts; sSeparador joins an error code to its detail.
    /// </summary>
    public static class RENMEZO_Cl_Textos
    {
        /// <summary>
        /// Separador entre el código de error y su detalle
        /// </summary>
        public const string sSeparador = "\uF053: \uF053";
    }
}
