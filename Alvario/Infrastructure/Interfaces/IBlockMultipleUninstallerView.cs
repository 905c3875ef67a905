namespace Alvario.Infrastructure.Interfaces
{
    public interface IBlockMultipleUninstallerView
    {
        bool? ShowDialog();

        /// <summary>
        /// Closes the prompt once the user has chosen.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets or sets the models available.
        /// </summary>
        /// <value>The available models.</value>
        object DataContext { get; set; }
    }
}
