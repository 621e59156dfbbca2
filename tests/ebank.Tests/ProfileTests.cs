/*
 * Exercises the profile area: personal data, photo, address and children edits, and the data
 * update campaign shown after login. Most checks look twice, once on a reopened screen and once in
 * the core service state, so a value kept only in the page would fail. Tests that alter seed data,
 * such as emptying addresses or clearing a photo, do it before logging in. LogInBeto prepares the
 * second seed customer so that login reaches the campaign.
 */
using System.IO;
using CoreService;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class ProfileTests
    {
        [Fact]
        public void ProfileChangeAPhoneAndTheResidenceCountrySavesAndShowsOnReopening()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            Assert.Contains("Ana Lucía Mora Solís", phone.Open("Mi perfil"));

            phone.Run("type xMovilPhoneEntry 87776655");
            // The residence country button opens a list of countries; item 1 below is Panamá.
            Assert.Contains("Panamá", phone.Run("tap xResidenceCountryButton"));
            phone.Run("item 1");
            Assert.Contains("[Alert] Información / Sus datos se actualizaron con éxito.", phone.Run("tap xSaveButton"));
            phone.Run("answer Aceptar");

            // Going home and reopening the profile makes the screen load the saved data again.
            phone.Open("Inicio");
            var screen = phone.Open("Mi perfil");
            Assert.Contains("Teléfono Móvil: \"87776655\"", screen);
            // Removing carriage returns lets the two-label match hold whatever line ending the
            // screen text uses.
            Assert.Contains("[Label] País de Residencia\n[Label] Panamá", screen.Replace("\r", ""));
            // Panamá is stored as residence country id 2.
            Assert.Equal(2, (int)phone.Service.State.Customer("ana")["Person"]["Person_ResidenceCountry_ID"]);
        }

        [Fact]
        public void ChangeThePhotoFromTheGallery()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Mi perfil");
            // The image is written to a fixed name in the temp folder and overwritten on each run.
            var photo = Path.Combine(Path.GetTempPath(), "ebank-profile-photo.png");
            File.WriteAllBytes(photo, Images.PngBytes(4, 4, new byte[] { 200, 30, 30 }));

            // The photo button first says where the photo will be visible, then asks for its
            // source.
            Assert.Contains("Su foto de perfil será visible en su carné digital.", phone.Run("tap xTakePhotoButton"));
            phone.Run("answer Ok");
            phone.Run("answer Seleccionar de Galería");
            phone.Run("photo " + photo);
            Assert.Contains("Sus datos se actualizaron con éxito.", phone.Run("tap xSaveButton"));

            var saved = (string)phone.Service.State.Customer("ana")["Person"]["Person_Photo"];
            // The saved photo is the Base64 of exactly the bytes of the file picked.
            Assert.Equal(File.ReadAllBytes(photo), System.Convert.FromBase64String(saved));
        }

        [Fact]
        public void AddAnAddressThenChangeIt()
        {
            using var phone = PhoneSteps.Start();
            var state = phone.Service.State;
            lock (state.Sync)
            {
                // With no addresses the change dialog opens blank, so Confirm has to create a new
                // address.
                state.Customer("ana")["Addresses"] = new JArray();
            }
            phone.LogIn();
            phone.Open("Mi perfil");
            Assert.Contains("[Entry] \"\"", phone.Run("tap xChangeAddressButton"));
            phone.Run("pick Casa Casa");
            phone.Run("pick \"Costa Rica\" Costa Rica");
            // Confirm is refused while no province is picked.
            Assert.Contains("[Alert] Provincia requerido", phone.Run("tap Confirm"));
            phone.Run("answer Ok");
            phone.Run("pick \"San José\" San José");
            phone.Run("pick Escazú Escazú");
            // This picker is addressed as "Picker 4" and set to Escazú as well.
            phone.Run("pick \"Picker 4\" Escazú");
            phone.Run("type Entry Del parque 100 m sur");
            phone.Run("tap Confirm");
            var addresses = CoreState.List(state.Customer("ana"), "Addresses");
            Assert.Single(addresses);
            // The postal code is stored from the places picked; none is typed.
            Assert.Equal("10201", (string)addresses[0]["EntityAddress_PostalCode"]);

            phone.Run("pick Casa Trabajo");
            phone.Run("type \"Del parque\" Oficentro, piso 3");
            // Changing the type and text and confirming edits the same address; Assert.Single
            // below shows no second one was added.
            phone.Run("tap Confirm");
            phone.Open("Inicio");
            phone.Open("Mi perfil");
            var screen = phone.Run("tap xChangeAddressButton");
            Assert.Contains("[Picker] Trabajo", screen);
            Assert.Contains("[Entry] \"Oficentro, piso 3\"", screen);
            Assert.Single(CoreState.List(state.Customer("ana"), "Addresses"));
        }

        [Fact]
        public void AddAChildThenEditIt()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            phone.Open("Mis hijos");
            phone.Run("tap xNewChildren");
            phone.Run("type Nombre Lucía Rojas Mora");
            // Saving without a gender is refused; both prompts that follow are dismissed before
            // filling the rest.
            Assert.Contains("[Alert] Genéro es requerido", phone.Run("tap Guardar"));
            phone.Run("answer Ok");
            phone.Run("answer Ok");
            phone.Run("pick Género Femenino");
            phone.Run("pick \"Categoría de Estudiante\" Preescolar");
            phone.Run("date xBirthDatePicker 2021-03-15");
            // Two children are seeded, so the new one gets index 2 and the list ends with three.
            Assert.Contains("#2 Lucía Rojas Mora | Fecha de Nacimiento: 15/03/2021", phone.Run("tap Guardar"));

            // Opening index 2 edits the child just added.
            phone.Run("item searchResults 2");
            phone.Run("type xNameEntry Lucía Rojas Mora Jr");
            phone.Run("check xAdoptedSwitch");
            Assert.Contains("#2 Lucía Rojas Mora Jr", phone.Run("tap Guardar"));
            var child = CoreState.List(phone.Service.State.Customer("ana"), "Children")[2];
            // The adopted switch is stored as 1, and the count of three shows the edit did not add
            // a child.
            Assert.Equal(1, (int)child["PersonChildren_Adopted"]);
            Assert.Equal(3, CoreState.List(phone.Service.State.Customer("ana"), "Children").Count);
        }

        [Fact]
        public void DataUpdateCampaignShowsItsTabsAndFinishingGoesHomeForGood()
        {
            using var phone = PhoneSteps.Start();
            var screen = LogInBeto(phone);
            // The campaign opens on the Perfil tab, and its profile screen lacks the Cambiar
            // Dirección button.
            Assert.Contains("[Tabs] *Perfil* | Dirección | Hijos | Finalizar", screen);
            Assert.DoesNotContain("Cambiar Dirección", screen);
            Assert.Contains("*Dirección*", phone.Run("tap Dirección"));
            Assert.Contains("*Hijos*", phone.Run("tap Hijos"));
            phone.Run("tap Finalizar");
            Assert.Contains("(HomePage)", phone.Run("tap btnRequired"));
            // Finishing clears the customer's UpdateCampaign, so logging in again after logout
            // goes straight to HomePage.
            Assert.Equal(JTokenType.Null, phone.Service.State.Customer("beto")["UpdateCampaign"].Type);

            phone.Open("Cerrar Sesión");
            Assert.Contains("(HomePage)", LogInBeto(phone));
        }

        [Fact]
        public void CampaignWithoutAPhotoAsksForItAndFinishesOnceItIsSaved()
        {
            using var phone = PhoneSteps.Start();
            lock (phone.Service.State.Sync)
            {
                // Without a photo, finishing the campaign is refused until one is saved.
                phone.Service.State.Customer("beto")["Person"]["Person_Photo"] = null;
            }
            LogInBeto(phone);
            phone.Run("tap Finalizar");
            Assert.Contains("[Alert] Debe registrar la fotografía en información personal.", phone.Run("tap btnRequired"));
            phone.Run("answer Ok");

            var photo = Path.Combine(Path.GetTempPath(), "ebank-campaign-photo.png");
            File.WriteAllBytes(photo, Images.PngBytes(4, 4, new byte[] { 30, 30, 200 }));
            phone.Run("tap Perfil");
            phone.Run("tap xTakePhotoButton");
            phone.Run("answer Ok");
            phone.Run("answer Seleccionar de Galería");
            phone.Run("photo " + photo);
            phone.Run("tap xSaveButton");
            phone.Run("answer Aceptar");
            phone.Run("tap Finalizar");
            // Once the photo is saved, the same finish reaches HomePage.
            Assert.Contains("(HomePage)", phone.Run("tap btnRequired"));
        }

        // beto's password is expired (the security area's job): here it is not, and the terms are accepted.
        private static string LogInBeto(PhoneSession phone)
        {
            // Clears the expired password flag and accepts the current terms so login reaches the
            // campaign or home; the remember-password question is answered only when it appears,
            // otherwise the login screen result is returned as is.
            var state = phone.Service.State;
            lock (state.Sync)
            {
                var beto = state.Customer("beto");
                beto["User"]["ExpiredPassword"] = false;
                beto["AcceptedTermAndConditions_Id"] = state.Data["TermAndConditions"]["EBANK_TermAndConditions_Id"];
            }
            phone.Run("tap btnLogin");
            phone.Run("type UserName beto");
            phone.Run("type Password Beto.2025");
            var screen = phone.Run("tap btnLogin");
            return screen.Contains("¿Desea recordar su contraseña?") ? phone.Run("answer No") : screen;
        }
    }
}
