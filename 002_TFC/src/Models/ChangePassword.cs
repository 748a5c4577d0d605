/*
 * Password-change form model checked by data annotations during model binding. All three values
 * render as password inputs, the current and new passwords are required, and the confirmation must
 * equal NewPassword.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using CompareAttribute = System.Web.Mvc.CompareAttribute;

namespace TFC.Models
{
    public class ChangePassword
    {
        private string _oldPassword;
        private string _newPassword;
        private string _confirmPassword;

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Contraseña actual")]
        public string OldPassword
        {
            get => _oldPassword;
            set => _oldPassword = value;
        }

        /// <summary>
        /// In the message, {0} is the display name and {2} is MinimumLength, so a 4-character value
        /// fails with a message citing 6; values over 100 characters fail too.
        /// </summary>
        [Required]
        [StringLength(100, ErrorMessage = "El número de caracteres de " +
                                          "{0} debe ser al menos {2}.", MinimumLength = 6)]
        [DataType(DataType.Password)]
        [Display(Name = "Nueva contraseña")]
        public string NewPassword
        {
            get => _newPassword;
            set => _newPassword = value;
        }

        /// <summary>
        /// This property is not Required, but Compare treats an empty confirmation as unequal to a
        /// filled NewPassword, so it still fails.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(Name = "Confirmar la nueva contraseña")]
        [Compare("NewPassword", ErrorMessage = "La nueva contraseña y la " +
                                               "contraseña de confirmación no coinciden.")]
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => _confirmPassword = value;
        }
    }
}
