namespace Alvario.Infrastructure.Interfaces
{
    public interface IBlockMultipleUninstallerView
    {
        bool? ShowDialog();

        /// <summary>
        /// Gets or sets the models available.
        /// </summary>
        /// <value>The available models.</value>
        object DataContext { get; set; }
    }
}
