namespace FieldPro.ViewModel
{
    /// <summary>
    /// The vault location chosen for a LanlaDex build: network, feeder, vault name and number.
    /// FPViewModelBase starts it out empty (zeros and empty strings).
    /// </summary>
    public class LanlaDexVaultData
    {
        public int Feeder
        {
            get; set;
        }
        public string Network
        {
            get; set;
        }
        public string VaultName
        {
            get; set;
        }
        public int VaultNumber
        {
            get; set;
        }
    }
}
