namespace miviZo.Services.Models
{
    public class Proprietario
    {
        /// <summary>
        /// What the vendor's database knows of the owner: nothing asked for the plate
        /// (NOT_REQUESTED), the plate known but no request (NO_REQUESTED), requested but not yet
        /// found (NO_FOUND), found (OK_FOUND).
        /// </summary>
        public enum Status
        {
            NOT_REQUESTED,
            NO_REQUESTED,
            NO_FOUND,
            OK_FOUND
        }

        public Status StatusProprietario { get; set; }

        public bool IsPurchased { get; set; }
    }
}
