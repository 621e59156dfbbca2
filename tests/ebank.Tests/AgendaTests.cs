/*
 * These tests drive the appointment screens through a PhoneSession's text commands and check both
 * the screen text and the stored AgendaSlots and bookings. Search leads every booking test to the
 * search result, and Slot reads a slot record from phone.Service.State so the test can compare it
 * with what the screen showed. As the assertions pair them, slot 2 is the Tardes slot of Diego
 * Rojas and slot 1 is the full Mañanas slot of Laura Vargas.
 */
using System;
using CoreService;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

namespace ebank.Tests
{
    public class AgendaTests
    {
        // Citas > Reservar una cita opens with the services and professionals loaded and today's search done; then the
        // filters as a user sets them (the site loads its services and their professionals), tomorrow's date, the search.
        private static string Search(PhoneSession phone, string professional)
        {
            phone.Open("Citas");
            // The picker's preset and its three choices are checked before any pick, so a change
            // in the loaded professionals fails here rather than in the search.
            Assert.Contains("[Picker] Laura Vargas  {0 Todos | 1 Laura Vargas | 2 Diego Rojas}", phone.Run("item xMenu 0"));
            phone.Run("answer Ok");
            phone.Run("pick Todos Oficina central");
            phone.Run("pick Laura " + professional);
            // Both dates come from DateTime.Today, so the search always covers today and tomorrow
            // and no fixed calendar day is assumed.
            phone.Run("date " + DateTime.Today.ToString("yyyy-MM-dd") + " " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            return phone.Run("tap xSearchButton");
        }

        private static JObject Slot(PhoneSession phone, long id)
        {
            return CoreState.Find(phone.Service.State.List("AgendaSlots"), "BKNG_ServiceTypeAgenda_Id", id);
        }

        [Fact]
        public void BookAFreeSlotItShowsInOwnBookingsAndIsTaken()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            // The slot shows 3 free places before booking. The booking raises CurrentPeople from 0
            // to 1, and the repeated search below shows 2.
            Assert.Matches(@"#0 Tardes \(14:00-15:00\) \| .* \| Campos Disponibles: 3", Search(phone, "Diego Rojas"));

            Assert.Contains("[Button] Book", phone.Run("item 0"));
            phone.Run("tap Book");
            Assert.Contains("Su campo ha sido reservado.", phone.Run("answer SI"));
            Assert.Equal(1, (int)Slot(phone, 2)["ServiceTypeAgenda_CurrentPeople"]);

            // Back on the search, the page loads again with the site's first service and professional; the same
            // search finds the slot with one place fewer.
            phone.Run("answer OK");
            phone.Run("tap Back");
            phone.Run("pick Laura Diego Rojas");
            Assert.Matches(@"#0 Tardes \(14:00-15:00\) \| .* \| Campos Disponibles: 2", phone.Run("tap xSearchButton"));
            phone.Run("menu");
            phone.Run("tap Citas");
            // The second menu entry is the customer's own bookings, so the newly booked Tardes
            // slot must be listed there.
            var screen = phone.Run("item xMenu 1");
            Assert.Contains("(ListAgendaPage)", screen);
            Assert.Contains("#0 Tardes (14:00-15:00)", screen);
        }

        [Fact]
        public void JoinTheWaitingListForAFullSlot()
        {
            using var phone = PhoneSteps.Start();
            phone.LogIn();
            Assert.Contains("#0 Mañanas (9:00-10:00)", Search(phone, "Laura Vargas"));

            var screen = phone.Run("item 0");
            Assert.Contains("[Button] Join waiting list", screen);
            Assert.DoesNotContain("[Button] Book", screen);
            phone.Run("tap Join waiting list");
            Assert.Contains("Se ha incluido a lista de espera.", phone.Run("answer SI"));
            // The waiting list stores customer ids, so ana's CustomerId is looked up to compare.
            var customerId = (int)phone.Service.State.Customer("ana")["CustomerId"];
            Assert.Contains(customerId, ((JArray)Slot(phone, 1)["WaitingList"]).Values<int>());
        }

        [Fact]
        public void CancelOwnBookingWithAReasonLeavesTheListAndFreesTheSlot()
        {
            using var phone = PhoneSteps.Start();
            var state = phone.Service.State;
            // The booking and the slot count are written under state.Sync and before LogIn, so the
            // bookings list already holds the reservation when it first loads.
            lock (state.Sync)
            {
                CoreState.List(state.Customer("ana"), "AgendaBookings").Add(new JObject { ["BKNG_ServiceTypeAgenda_Id"] = 2, ["Status"] = "RES", ["Date"] = DateTime.Today });
                // CurrentPeople is set to 1 to match the one seeded booking, so the cancellation
                // can bring it back to 0.
                Slot(phone, 2)["ServiceTypeAgenda_CurrentPeople"] = 1;
            }
            phone.LogIn();
            phone.Open("Citas");
            Assert.Contains("#0 Tardes (14:00-15:00)", phone.Run("item xMenu 1"));

            Assert.Contains("(AgendaCancellationPage)", phone.Run("item 0"));
            phone.Run("pick Razón Otro motivo");
            phone.Run("tap xCancellationButton");
            Assert.Contains("Su campo ha sido cancelado.", phone.Run("answer SI"));
            phone.Run("answer OK");

            var screen = phone.Run("tap xBackButton");
            Assert.Contains("No tiene reservaciones.", screen);
            Assert.Equal(0, (int)Slot(phone, 2)["ServiceTypeAgenda_CurrentPeople"]);
            // The reason picked as "Otro motivo" is stored as reason id 3 on the booking record.
            Assert.Equal(3, (int)CoreState.List(state.Customer("ana"), "AgendaBookings")[0]["BKNG_CancellationReason_Id"]);
        }
    }
}
